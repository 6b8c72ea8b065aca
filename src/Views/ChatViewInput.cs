/*
 * Passes chat UI button events to the injected IChatListener; before injection, the
 * null-conditional calls make each button do nothing.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class ChatViewInput : MonoBehaviour
    {
        private IChatListener chatListener;

        [Inject]
        public void Inject(IChatListener chatListener)
        {
            this.chatListener = chatListener;
        }

        public void OnSendButton() => chatListener?.OnSendButton();

        public void OnTeamChatButton() => chatListener?.OnTeamChatButton();

        public void OnGlobalChatButton() => chatListener?.OnGlobalChatButton();
    }
}
