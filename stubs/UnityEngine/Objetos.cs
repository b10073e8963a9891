// Stand-in for the Unity engine, written from the game's calls: objects, components, the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// GameObjects, components and transforms live in the plain lists of Escena, and Object
    /// comparisons treat destroyed objects as null as Unity does. A MonoBehaviour only gets Awake,
    /// Start, Update and OnGUI. Unity also calls OnEnable, OnDisable, OnDestroy, LateUpdate and
    /// FixedUpdate, and none of those runs here.
    /// </summary>
    public class Object
    {
        internal bool destruido;
        string nombre = "";

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : nombre;
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else nombre = value; }
        }

        static bool Nulo(Object o) => ReferenceEquals(o, null) || o.destruido;
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return Nulo(b);
            if (ReferenceEquals(b, null)) return a.destruido;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Nulo(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && Nulo(this);
        public override int GetHashCode() => base.GetHashCode();

        // Immediate, unlike Unity's end-of-frame destruction.
        public static void Destroy(Object obj)
        {
            if (Nulo(obj)) return;
            // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
            // destroy a Transform and logs an error instead.
            if (obj is GameObject go) go.Destruir();
            else if (obj is Transform t) Destroy(t.gameObject);
            else if (obj is Component c) c.Quitar();
            else obj.destruido = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var c in Escena.componentes)
                if (c is T t && c.gameObject.activeInHierarchy) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
            => Escena.componentes.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    internal static class Escena
    {
        internal static readonly List<GameObject> objetos = new List<GameObject>();
        internal static readonly List<Component> componentes = new List<Component>();

        internal static void Vaciar()
        {
            foreach (var go in objetos.ToArray()) Object.Destroy(go);
            objetos.Clear();
            componentes.Clear();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> lista = new List<Component>();
        bool activo = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Agregar(transform);
            Escena.objetos.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        void Agregar(Component c)
        {
            c.gameObject = this;
            lista.Add(c);
            Escena.componentes.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Agregar(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Despertar();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in lista) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var propio = GetComponent<T>();
            if (propio != null) return propio;
            for (int i = 0; i < transform.childCount; i++)
            {
                var h = transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
                if (h != null) return h;
            }
            return default;
        }

        internal void Destruir()
        {
            destruido = true;
            while (transform.childCount > 0) Destroy(transform.GetChild(transform.childCount - 1).gameObject);
            if (transform.parent != null) transform.parent.hijos.Remove(transform);
            foreach (var c in lista.ToArray()) { c.destruido = true; Escena.componentes.Remove(c); }
            lista.Clear();
            Escena.objetos.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Quitar()
        {
            destruido = true;
            gameObject.lista.Remove(this);
            Escena.componentes.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado;

        // Lifecycle methods, private in the game, found by reflection once per type.
        internal sealed class Metodos { internal MethodInfo Awake, Start, Update, OnGUI; }
        static readonly Dictionary<Type, Metodos> cache = new Dictionary<Type, Metodos>();

        internal Metodos Ciclo
        {
            get
            {
                var tipo = GetType();
                if (cache.TryGetValue(tipo, out var m)) return m;
                MethodInfo Buscar(string n)
                {
                    for (var t = tipo; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        var mi = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (mi != null) return mi;
                    }
                    return null;
                }
                return cache[tipo] = new Metodos { Awake = Buscar("Awake"), Start = Buscar("Start"), Update = Buscar("Update"), OnGUI = Buscar("OnGUI") };
            }
        }

        internal void Llamar(MethodInfo m)
        {
            // An exception from a lifecycle method propagates out of the frame and stops the
            // remaining calls, whereas Unity logs it and goes on with the other behaviours.
            if (m != null && !destruido) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Despertar()
        {
            if (despierto) return;
            despierto = true;
            Llamar(Ciclo.Awake);
        }

        internal bool Vivo => !destruido && enabled && despierto && gameObject.activeInHierarchy;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> hijos = new List<Transform>();
        Transform padre;
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return padre == null ? m : padre.localToWorldMatrix * m;
            }
        }

        public Vector3 position
        {
            get => padre == null ? localPosition : padre.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = padre == null ? value : padre.localToWorldMatrix.inverse.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : padre.rotation.Inversa * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                if (padre == null) return s;
                var p = padre.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Transform parent { get => padre; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, escala = lossyScale;
            Quaternion rot = rotation;
            padre?.hijos.Remove(this);
            padre = p;
            padre?.hijos.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var ps = padre == null ? Vector3.one : padre.lossyScale;
            localScale = new Vector3(D(escala.x, ps.x), D(escala.y, ps.y), D(escala.z, ps.z));
        }
        static float D(float a, float b) => b == 0 ? a : a / b;

        public void Rotate(float xAngle, float yAngle, float zAngle)
            => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public int childCount => hijos.Count;
        public Transform GetChild(int index) => hijos[index];
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0, BeforeSceneLoad = 1, AfterAssembliesLoaded = 2, BeforeSplashScreen = 3, SubsystemRegistration = 4
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
        public RuntimeInitializeLoadType loadType { get; set; } = RuntimeInitializeLoadType.AfterSceneLoad;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
