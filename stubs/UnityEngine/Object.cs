// Stand-in for the Unity engine's API, which is not rebuilt here: it holds only the members that
// the rider scripts and the example call. The scene is one static list of game objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only null reads false here; in Unity a destroyed object does too, but after Destroy here
        /// the object still reads true.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>
        /// Copies only names, active states and rotations of the tree, no other components, while
        /// Unity copies every component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                GameObject.scene.Remove(gameObject);
                foreach (Transform child in gameObject.transform.children)
                    Destroy(child.gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name) => scene.Find(found => found.activeSelf && found.name == name);

        // Empties the scene, as loading a new scene does.
        public static void ClearScene() => scene.Clear();

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }
}
