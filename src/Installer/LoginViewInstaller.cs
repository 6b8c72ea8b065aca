/*
 * Wires the login screen: ILoginListener and ILoginController both resolve LoginController from
 * the container, and ILoginView is bound to the LoginView assigned in the Inspector.
 */
using Evlemex.OpenCoop.Enums;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class LoginViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private LoginView loginView;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<ILoginListener, LoginController>(Mode.Normal);
            BindContractAndSubstitutionWithModeFromInstance<ILoginView, LoginView>(Mode.Normal, loginView);
            
            // Bound directly on subContainer rather than through a Mode helper, so no Mode setting
            // affects it.
            subContainer.Bind<ILoginController>().To<LoginController>().FromResolve();
        }
    }
}
