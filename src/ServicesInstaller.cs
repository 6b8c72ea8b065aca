/*
 * Binds IServices as a single instance to the types found by a convention scan for classes
 * deriving from SteamSDKBaseFacade.
 */
using Evlemex.OpenCoop.Services;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class ServicesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IServices>().To(x =>
            {
                x.AllTypes().DerivingFrom<SteamSDKBaseFacade>();
                return;
            }).AsSingle();

        }
    }
}
