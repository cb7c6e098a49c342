/*
 * Static helpers that create GameObjects with the given component types, optionally under a parent
 * and at a local position, and that wrap common shapes: UI elements, labels, panels, buttons,
 * hidden objects, box outlines, Spine skeleton holders and Spine events. Every UI helper goes
 * through UI, which puts RectTransform ahead of the other components and then calls Obj. The layer
 * constants are shared with the scene builders, which use them both as GameObject layers and as
 * bit masks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

/// <summary>
/// Small helpers that create scene objects in code, as a scene file would.
/// </summary>
public static class Build
{
    /// <summary>
    /// Each value is used directly as a GameObject layer and shifted into a mask, e.g. 1 &lt;&lt;
    /// GroundLayer = 256.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 10, EnemyLayer = 11, AttackBoxLayer = 16;

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // SetParent with worldPositionStays false keeps the local values, so a later localPosition
        // is relative to the parent; a null parent leaves the object at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var go = Obj(name, parent, components);
        go.transform.localPosition = position;
        return go;
    }

    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // RectTransform comes first so the object is a UI element; the other components follow in
        // the given order.
        var list = new List<Type> { typeof(RectTransform) };
        list.AddRange(components);
        return Obj(name, parent, list.ToArray());
    }

    public static Text Label(string name, Transform parent) { return UI(name, parent, typeof(Text)).GetComponent<Text>(); }

    public static CanvasGroup Panel(string name, Transform parent) { return UI(name, parent, typeof(CanvasGroup)).GetComponent<CanvasGroup>(); }

    public static Button Btn(string name, Transform parent) { return UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>(); }

    public static GameObject Hidden(string name, Transform parent)
    {
        var go = UI(name, parent);
        // The element starts inactive and stays hidden until some script activates it.
        go.SetActive(false);
        return go;
    }

    public static T Prefab<T>(T obj) where T : UnityEngine.Object { return Host.Prefab(obj); }

    public static Vector2[] Box(float width, float height)
    {
        // The bottom edge sits at y = 0 and the box is centred on x; Box(1, 2) gives (-0.5, 0),
        // (0.5, 0), (0.5, 2), (-0.5, 2), so a collider stands on its object's origin.
        return new[] { new Vector2(-width / 2, 0), new Vector2(width / 2, 0), new Vector2(width / 2, height), new Vector2(-width / 2, height) };
    }

    /// <summary>
    /// The skeleton art is missing: animations last 1 s unless given here, with their events.
    /// </summary>
    public static SkeletonAnimation Skeleton(Transform parent, SkeletonData data)
    {
        // The child is always named "Skeleton"; the component that is returned is the same one
        // that received the data.
        var go = Obj("Skeleton", parent, typeof(SkeletonAnimation), typeof(Spine.Unity.Modules.SkeletonGhost), typeof(MeshRenderer));
        go.GetComponent<SkeletonAnimation>().skeletonData = data;
        return go.GetComponent<SkeletonAnimation>();
    }

    public static Spine.Event Ev(string name, float time, float f = 0, int i = 0, string s = null)
    {
        // Each call makes its own EventData with the given name; the payloads default to 0, 0 and
        // null.
        return new Spine.Event(time, new EventData(name)) { Float = f, Int = i, String = s };
    }
}
