/*
 * State root facade: create a new state from a factory type, and enable or disable components by
 * type.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
    public interface IRootFacade
    {
        /// <summary>
        /// T must be a Zenject factory producing a CompositeComponent.
        /// </summary>
        void CreateNewState<T>() where T : IFactory<CompositeComponent>;

        void EnableComponent<T>() where T : IComponent;

        void DisableComponent<T>() where T : IComponent;
    }
}
