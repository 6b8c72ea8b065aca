/*
 * Generic facade installer. The concrete facade T must derive from PlayerReflectionSystemFacade
 * and is bound under the facade contract. The sub-container also gets the player reflection
 * system, with its own inspector-chosen mode.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.PlayerReflection;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayerReflectionSystemInstaller<T> : BaseInstallerAsSingle<IPlayerReflectionSystemFacade, T>
    where T : PlayerReflectionSystemFacade
    {
        [SerializeField, Header("Systems")] 
        private Mode playerReflectionSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IPlayerReflectionSystem, PlayerReflectionSystem>(playerReflectionSystemMode);
        }
    }
}
