// Stand-in for Zenject's contexts: ProjectContext (one per run, survives scene loads), SceneContext
// (installs its scene, injects the scene's objects before their Awake, then calls the lifecycle
// interfaces of what its container made) and ZenjectBinding (binds scene components in the scene's
// context).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>A context's container, its installers and the Start/Update/FixedUpdate/OnDestroy
    /// that call IInitializable, ITickable, IFixedTickable and IDisposable.</summary>
    public abstract class Context : MonoBehaviour
    {
        /// <summary>Installed in list order, after the ScriptableObjectInstallers.</summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        public DiContainer Container { get; protected set; }

        /// <summary>Adds a T to this context's GameObject and to Installers.</summary>
        public T AddInstaller<T>() where T : MonoInstaller
        {
            T installer = gameObject.AddComponent<T>();
            Installers.Add(installer);
            return installer;
        }

        protected void RunInstallers()
        {
            foreach (ScriptableObjectInstaller i in ScriptableObjectInstallers.Where(i => i != null))
            {
                i.container = Container;
                i.InstallBindings();
            }
            foreach (MonoInstaller i in Installers.Where(i => i != null))
            {
                i.container = Container;
                i.InstallBindings();
            }
        }

        protected void Start() => Container?.Lifecycle.Initialize();
        protected void Update() => Container?.Lifecycle.Tick();
        protected void FixedUpdate() => Container?.Lifecycle.FixedTick();
        protected void OnDestroy() => Container?.Lifecycle.Dispose();
    }

    /// <summary>The context of every scene: the parent of each SceneContext's container.</summary>
    [DefaultExecutionOrder(-10000)]
    public class ProjectContext : Context
    {
        private static ProjectContext instance;

        public static bool HasInstance => instance != null;

        /// <summary>The ProjectContext of this run; an empty one is made if the host made none.</summary>
        public static ProjectContext Instance => HasInstance ? instance : Create();

        /// <summary>Makes the run's ProjectContext on a DontDestroyOnLoad GameObject "ProjectContext":
        /// setup may add installers (AddInstaller, ScriptableObjectInstallers) and bind into Container;
        /// then the installers run, bound instances are injected and NonLazy bindings built.</summary>
        public static ProjectContext Create(Action<ProjectContext> setup = null)
        {
            if (HasInstance) throw new ZenjectException("A ProjectContext already exists (ProjectContext.Reset() forgets it)");
            var go = new GameObject("ProjectContext");
            DontDestroyOnLoad(go);
            ProjectContext context = go.AddComponent<ProjectContext>();
            instance = context;
            context.Container = new DiContainer();
            setup?.Invoke(context);
            context.RunInstallers();
            context.Container.CompleteInstall(null);
            return context;
        }

        /// <summary>Forgets the run's ProjectContext (the host calls it, with EngineLoop.Reset, before a run).</summary>
        public static void Reset() => instance = null;
    }

    /// <summary>Built into a scene by the host; its Awake runs before any other object of the scene.</summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        /// <summary>Installs (child of the ProjectContext's container), binds the scene's ZenjectBindings,
        /// injects every MonoBehaviour of this scene (inactive ones too) and every bound instance, then
        /// builds the NonLazy bindings.</summary>
        protected void Awake()
        {
            Container = new DiContainer(ProjectContext.Instance.Container);
            RunInstallers();
            List<MonoBehaviour> sceneObjects = gameObject.scene.GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
            foreach (ZenjectBinding binding in sceneObjects.OfType<ZenjectBinding>()) binding.BindInto(Container);
            Container.CompleteInstall(sceneObjects.Where(o => !(o is MonoInstaller || o is Context || o is ZenjectBinding)));
        }
    }

    /// <summary>Binds each listed component of a scene, in that scene's context, as its own type and
    /// as its interfaces (an interface another binding claims stays with that binding).</summary>
    public class ZenjectBinding : MonoBehaviour
    {
        public Component[] Components = new Component[0];

        internal void BindInto(DiContainer container)
        {
            foreach (Component c in Components ?? new Component[0])
                if (c != null) container.BindComponent(c);
        }
    }
}
