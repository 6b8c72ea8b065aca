/*
 * Settings asset holding one value of type T. InstallBindings binds nothing, so the value reaches
 * a container only through InstallBindingInSubContainer, which another installer calls.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class BaseSettingsInstaller<T> : ScriptableObjectInstaller
    {
        public T settings;

        public override void InstallBindings()
        {
            
        }

        public void InstallBindingInSubContainer(DiContainer subContainer)
        {
            subContainer
                .BindInstance(settings);
        }
    }
}
