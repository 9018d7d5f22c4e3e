using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene: the login, the menus, the game table and the popups on one canvas, and the managers beside it.
    //
    // Each area of the game is built in its own file, MainScene<Area>.cs, by a Build<Area>() that BuildMain calls in turn:
    // MainSceneMenu.cs (sign-in, menus, common popups), MainSceneGame.cs (the table), MainSceneChips.cs (shop, rewards,
    // offers), MainSceneTournaments.cs, MainSceneSound.cs (sound, music, settings, touch feedback). A later area builds
    // into what the earlier ones made: the menu's panels (menu, popUps, mainRect, upperPanel, submenu1, submenu2,
    // gameplayRect in MainSceneMenu.cs) and the single objects registered so far (The<T>()).
    // The helpers below do the scene's part:
    // - Add<T>(parent, name[, active]) makes an object under parent carrying T. The engine gives each of T's serialized
    //   fields that is still null a blank child named after the field; Move(owner, field, parent) puts that child
    //   where the scene has it (so that it hides and shows with its panel), Get<T>(owner, field) reads it.
    // - Set(owner, field, value) points a serialized field at another object (one object that two scripts share),
    //   at an array sized as the code indexes it (Many<T>), a curve or a data asset; it drops the blank it replaces.
    // - One(component) registers the single object of a class that the scripts reach through `instance` or
    //   FindObjectOfType. LinkMain, the last step, points every field of that class at it and drops the blanks that
    //   the engine made for those fields, so that exactly one object of each such class is left (it logs an error
    //   when a class with an `instance` field has two objects, which the tests' clean log catches).
    // Objects start active unless the game opens them (popups, panels): pass active: false or call Hide.
    public static partial class Scenes
    {
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Classes found with FindObjectOfType rather than an `instance` field.
        private static readonly Type[] foundByType = { typeof(GameManager), typeof(CardsManager), typeof(GameMenuManager) };

        private static readonly Dictionary<Type, Component> singles = new Dictionary<Type, Component>();

        // The blanks dropped for another object.
        private static readonly HashSet<object> dropped = new HashSet<object>(ReferenceEqualityComparer.Instance);

        // The main canvas, under which the areas build.
        private static Transform canvas;

        private static void BuildMain()
        {
            // Cleared so that a second build never links to objects from an earlier one.
            singles.Clear();
            dropped.Clear();
            Root<Camera>("Main Camera").gameObject.AddComponent<CameraScaleIphoneX>();
            GameObject root = new GameObject("MainCanvas");
            Set(root.AddComponent<MainCanvas>(), "canvas", root.AddComponent<Canvas>());
            canvas = root.transform;
            Add<MainScene>(canvas, "Main");

            BuildMenu();
            BuildGame();
            BuildChips();
            BuildTournaments();
            BuildSound();

            // Last, so that fields are pointed at the singles that all the areas registered.
            LinkMain();
        }

        // Helpers

        private static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            T component = go.AddComponent<T>();
            go.SetActive(active);
            return component;
        }

        // An object outside the canvas (managers kept across scenes must be roots).
        private static T Root<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        // count objects named name0, name1 ... under parent, each carrying T.
        private static T[] Many<T>(Transform parent, string name, int count) where T : Component
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                // Many(parent, "Seat", 3) gives Seat0, Seat1 and Seat2; a count of 0 gives an
                // empty array.
                items[i] = Add<T>(parent, name + i);
            }
            return items;
        }

        private static T Get<T>(object owner, string field)
        {
            return (T)Field(owner.GetType(), field).GetValue(owner);
        }

        private static void Set(object owner, string field, object value)
        {
            FieldInfo f = Field(owner.GetType(), field);
            object old = f.GetValue(owner);
            f.SetValue(owner, value);
            // Only a blank the field held is dropped; a shared object, or the same value set
            // again, is left alone. Arrays and curves are never GameObjects or Components, so they
            // are never dropped.
            if (old != value && IsBlank(owner, field, old))
            {
                Drop(old);
            }
        }

        // Puts the object of owner's field under parent and returns its transform.
        private static Transform Move(object owner, string field, Transform parent)
        {
            GameObject go = GameObjectOf(Field(owner.GetType(), field).GetValue(owner));
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        private static void Hide(params object[] things)
        {
            foreach (object thing in things)
            {
                GameObjectOf(thing).SetActive(false);
            }
        }

        private static T One<T>(T component) where T : Component
        {
            // A second registration of the same T replaces the first. The key is the exact T, so a
            // field typed as a base class is not linked.
            singles[typeof(T)] = component;
            return component;
        }

        // The single object of T that an area registered with One.
        private static T The<T>() where T : Component
        {
            // Throws KeyNotFoundException until an earlier area has registered T, which is why the
            // Build calls keep their order.
            return (T)singles[typeof(T)];
        }

        // A plain curve from (0, 0) to (1, 1), for the curves that the scene gives the scripts.
        private static AnimationCurve Curve()
        {
            // Tangents of 1 at both ends make it a straight line: time 0.5 gives 0.5.
            return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        }

        // A named asset (Sprite, AudioClip ...), as the scene's asset references give them.
        private static T Asset<T>(string name) where T : UnityEngine.Object
        {
            // nonPublic: true lets a type with a non-public parameterless constructor be made. The
            // asset is only named; nothing is loaded.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        private static T[] Assets<T>(string name, int count) where T : UnityEngine.Object
        {
            return Enumerable.Range(0, count).Select(i => Asset<T>(name + i)).ToArray();
        }

        // The last step: the single objects shared, the blank duplicates gone.
        private static void LinkMain()
        {
            // A copy, because Drop destroys objects during the loop. Objects destroyed earlier in
            // it compare equal to null and are skipped.
            foreach (GameObject go in EngineLoop.Objects.ToList())
            {
                if (go == null)
                {
                    continue;
                }
                foreach (Component owner in go.GetComponents<Component>())
                {
                    if (owner == null)
                    {
                        continue;
                    }
                    foreach (FieldInfo f in SerializedFields(owner.GetType()))
                    {
                        if (!singles.TryGetValue(f.FieldType, out Component single))
                        {
                            continue;
                        }
                        object value = f.GetValue(owner);
                        // owner == single skips the single's own field of its own type, so the
                        // single never points at itself.
                        if (value == (object)single || owner == single)
                        {
                            continue;
                        }
                        // A real second object of the type is reported and left in place; only
                        // null or a blank is replaced.
                        if (value != null && !IsBlank(owner, f.Name, value))
                        {
                            Debug.LogError("Main scene: " + owner.name + "." + f.Name + " points at a second " + f.FieldType.Name);
                            continue;
                        }
                        f.SetValue(owner, single);
                        if (value != null)
                        {
                            Drop(value);
                        }
                    }
                }
            }

            // Scripts that keep `instance` from their constructor were last made as a blank: back to the single one.
            foreach (KeyValuePair<Type, Component> single in singles)
            {
                foreach (FieldInfo f in single.Key.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // dropped compares by reference, so blanks that are already destroyed still
                    // match here.
                    if (f.FieldType == single.Key && dropped.Contains(f.GetValue(null)))
                    {
                        f.SetValue(null, single.Value);
                    }
                }
            }

            foreach (var kind in EngineLoop.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).GroupBy(c => c.GetType()))
            {
                // A class counts as single when it is found by type, or when it has a static field
                // of its own type.
                bool single = foundByType.Contains(kind.Key)
                    || kind.Key.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == kind.Key);
                if (single && kind.Count() > 1)
                {
                    Debug.LogError("Main scene: " + kind.Count() + " objects of " + kind.Key.Name + " (" + string.Join(", ", kind.Select(c => c.name)) + ")");
                }
            }
        }

        private static void Drop(object blank)
        {
            // Every component under the blank, inactive ones too, so that a static field holding
            // any of them can be set back.
            foreach (Component component in GameObjectOf(blank).GetComponentsInChildren<Component>(true))
            {
                dropped.Add(component);
            }
            // DestroyImmediate removes it at once rather than at the end of the frame, so it is
            // gone before LinkMain counts the objects of each class.
            UnityEngine.Object.DestroyImmediate(GameObjectOf(blank));
        }

        private static bool IsBlank(object owner, string field, object value)
        {
            GameObject go = GameObjectOf(value);
            Component ownerComponent = owner as Component;
            // A blank is a GameObject named exactly as the field and lying directly under the
            // owner. Once Move has put it under another parent it no longer counts as a blank, so
            // Set and LinkMain keep it.
            return go != null && ownerComponent != null && go.name == field && go.transform.parent == ownerComponent.transform;
        }

        private static GameObject GameObjectOf(object thing)
        {
            return thing as GameObject ?? (thing as Component)?.gameObject;
        }

        private static FieldInfo Field(Type type, string name)
        {
            // Walks the base classes because a private field declared in a base class is not found
            // through the derived type. A misspelt name throws.
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AllInstance | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            throw new ArgumentException(type.Name + " has no field " + name);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Stops at MonoBehaviour so that the engine's own fields are skipped. Only
            // component-typed fields that are public or marked SerializeField count.
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Component).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        yield return f;
                    }
                }
            }
        }
    }
}
