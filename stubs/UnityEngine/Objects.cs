// Plain stand-in for the Unity engine: objects and the components that src/ and the host use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        // A copy of the object and its components, placed in the scene; fields that pointed at the
        // original or its components point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copie = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copie.transform.position = position;
            copie.transform.rotation = rotation;
            copie.transform.localScale = original.transform.localScale;
            for (int i = 1; i < original.components.Count; i++)
            {
                Component c = (Component)original.components[i].MemberwiseClone();
                c.gameObject = copie;
                copie.components.Add(c);
            }
            foreach (Component c in copie.components)
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object valeur = f.GetValue(c);
                        if (valeur == original)
                            f.SetValue(c, copie);
                        else if (valeur is Component autre && autre.gameObject == original)
                            f.SetValue(c, copie.components[original.components.IndexOf(autre)]);
                    }
            return copie;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            // Only the first T of each object is returned, unlike Unity, which returns every
            // loaded T, several per object included.
            return SceneManager.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        // A prefab is built with inScene false: it stays out of the scene.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                SceneManager.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        /// <summary>
        /// The move is in world axes, unlike Unity, whose Translate without a space argument moves
        /// along the transform's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) { position = position + translation; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;
        float angle;
        internal float? moveTo;

        // In degrees; setting it drops a MoveRotation not yet made.
        public float rotation { get { return angle; } set { angle = value; moveTo = null; } }

        // Made at the next physics step, as the engine does.
        public void MoveRotation(float angle) { moveTo = angle; }
    }

    // A circle.
    public class Collider2D : Component
    {
        /// <summary>
        /// radius sits on Collider2D itself, unlike Unity, where only CircleCollider2D has one.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
    }
}
