/*
 * Component holding a serialized Mirror NetworkIdentity reference that other code can read.
 */
using Mirror;
using UnityEngine;

public class PlayerPupet : MonoBehaviour
{
    [SerializeField] public NetworkIdentity netID;
}
