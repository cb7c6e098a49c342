/*
 * Launches a chest with a physics velocity, then after four seconds removes its Rigidbody2D and
 * glides it to a destination, where it tells LootManager to show the boss chest and destroys
 * itself; Setup must run first.
 */
using MoreMountains.Tools;
using UnityEngine;

public class BossChest : MonoBehaviour
{
    Transform _destination;
    Rigidbody2D rb;
    bool isMoving;

    public  void Setup(Transform des, Vector2 velocity)
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = velocity;
        _destination = des;
        // Invoke finds StartMove by its name string, so renaming that method leaves the chest
        // never moving.
        Invoke("StartMove",4f);
    }

    void StartMove()
    {
        isMoving = true;
        Destroy(rb);
    }

    protected virtual void Update()
    {
        if(!isMoving)
        {
            return;
        }
        this.transform.position = Vector3.MoveTowards(this.transform.position, _destination.position, Time.deltaTime * 5f);  //change speed by time
        var sqrDistance = (_destination.transform.position - this.transform.position).sqrMagnitude;
        // The threshold is squared: 0.0001 means the chest has arrived within 0.01 units.
        if (sqrDistance <= 0.0001f)
        {
            Singleton<LootManager>.Instance.ShowBossChest(true);
            Destroy(this.gameObject);
        }
    }

}
