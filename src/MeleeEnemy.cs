/*
 * Makes a melee enemy react to being struck through its MeleeController. Start subscribes the
 * handlers, so the controller must already be fetched in Awake. When a collider touches it, the
 * attachment name of the striking bounding box picks the knockback and any knockdown or stun. Hit
 * then applies damage and either kills the enemy or sets its velocity.
 */
using UnityEngine;using Spine.Unity;using MoreMountains.Tools;using System.Collections.Generic;using Spine;public class MeleeEnemy:Enemy{
protected MeleeController _controller;private static Dictionary<string,int>df;private void Awake(){_controller=GetComponent<MeleeController>();}protected override void Start(){base.Start();_controller.HandleInput+=HandleInput;_controller.HandleCollider+=HandleCollider;_controller.HandleEscape+=HandleEscape;_controller.HandleCompleteAnim+=HandleCompleteAnim;_controller.HandleEventAnim+=HandleEventAnim;}protected virtual void HandleInput(MeleeController controller){}protected virtual void HandleEscape(MeleeController controller){}protected virtual void HandleCompleteAnim(MeleeController controller,TrackEntry entry){}protected virtual void HandleEventAnim(Spine.TrackEntry entry,Spine.Event e){}
/// <summary>
/// fromSign is -1 when the striker is to the left; knockback uses -fromSign, so a left-side Punch
/// gives (2,0), pushing right.
/// </summary>
protected void HandleCollider(MeleeController controller,Collider2D collider){BoundingBoxFollower follower=collider.GetComponent<BoundingBoxFollower>();string attachmentName=follower.CurrentAttachmentName;int fromSign=(collider.transform.position.x<transform.position.x)?-1:1;float ratio=1;float power=1;
// Hits on a non-main target deal half damage and add no combo count.
if(!IsMainTarget()){power=0.5f;}else if(target._combo!=null)
{target._combo.ComboCount();}
target.IncreaseRage();float damage=target.GetDamageByKey(attachmentName)*power;
Vector2 feedBackVelocity=Vector2.zero;
// An unmatched attachment name applies no hit, though rage was already raised. Push deals zero
// damage.
switch(attachmentName){case"Punch":
Hit(new Vector2(-fromSign*2,0)*ratio,damage,fromSign);break;case"Punch2":Hit(new Vector2(-fromSign*2,0)*ratio,damage,fromSign);break;case"Charge":
controller.DoKnockDown(fromSign);Hit(new Vector2(0,4)*ratio,damage,fromSign,true);break;case"PushBack":Hit(new Vector2(-fromSign*8,0)*ratio,damage,fromSign,true);break;case"Dash":Hit(new Vector2(-fromSign,0)*ratio,damage,fromSign);break;case"Push":Hit(new Vector2(-fromSign*6,0),0,fromSign);break;case"Ultimate":Hit(new Vector2(-fromSign*2,0)*ratio,damage,fromSign,true);break;case"UltimateUp":Hit(new Vector2(-fromSign*3,4)*ratio,damage,fromSign,true);break;case"KnockDown":
controller.DoKnockDown(fromSign);Hit(new Vector2(0,-8),damage,fromSign);break;case"Stun":
controller.DoStun();Hit(new Vector2(-fromSign,3)*ratio,damage,fromSign);break;}if(IsMainTarget()){PunchImpact(collider,feedBackVelocity,new Vector2(-fromSign,0));}}


protected void Hit(ZalviTix.HitData data)
{
// fromSign is 1 when the origin lies right of the hit point, and pushback is always forced.
Hit(data.velocity,data.damage,data.origin.x>data.point.x?1:-1,true);}
/// <summary>
/// Hits on an enemy already at zero HP are ignored.
/// </summary>
protected override void Hit(Vector2 velocity,float damage,int fromSign,bool ForcePushBack=false){if(Hp<=0){return;}
// A falling-back GetPlayerDisOnRange uses plain horizontal distance when the cast hits nothing.
_health.TakeDamage(damage);if(_controller.GetBehittedAble()){_controller.DoBehitted();}else if(!ForcePushBack){velocity=Vector2.zero;}if(Hp<=0){Dead(velocity);}else{_controller.SetVelocity(velocity);}}public override float GetPlayerDisOnRange(float distance){RaycastHit2D hit=_controller.GetPlayerCastDis(distance);if(hit.collider!=null){
return hit.distance;}return Mathf.Abs(target.transform.position.x-transform.position.x);}
/// <summary>
/// An attack counts as unstoppable only in ATTACK state while the enemy cannot be hit.
/// </summary>
public override bool IsAttackCannotStop(){if(!_controller.GetBehittedAble()&&_controller.state==MeleeController.ActionState.ATTACK){return true;}return false;}}
