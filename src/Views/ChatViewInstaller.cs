/*
 * Registers the chat UI in the installer's sub-container: a pool of chat line prefabs parented
 * under messagesTransform, plus the listener and view contracts, each bound with the viewMode
 * chosen in the inspector.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class ChatViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private ChatView chatView;
        [SerializeField]
        private ChatMessage chatMessage;
        [SerializeField]
        private Transform messagesTransform;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            // Starts with one pre-created line. Further lines are instantiated from the same
            // prefab on demand, under the same parent.
            subContainer.BindMemoryPool<ChatMessage, ChatMessagePool<ChatMessage>>().WithInitialSize(1).FromComponentInNewPrefab(chatMessage).UnderTransform(messagesTransform);

            BindContractAndSubstitutionWithModeFromResolve<IChatListener, ChatController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<IChatView, ChatView>(viewMode, chatView);
        }
    }
}
