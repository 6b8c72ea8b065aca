using Evlemex.OpenCoop.States;
using Zenject;

namespace Evlemex.States
{
	/// <summary>
	/// Binds the scene's root under IRoot, its own type and the context's Initializable, Tickable,
	/// FixedTickable and Disposable lists, plus the facade over it.
	/// </summary>
	public class BaseRootInstaller<TRoot> : MonoInstaller where TRoot : IRoot
	{
		//  METHODS

		public override void InstallBindings()
		{
			this.Container.BindInterfacesAndSelfTo<TRoot>().AsSingle();
			this.Container.Bind<IRootFacade>().To<RootFacade>().AsSingle();
		}
	}
}
