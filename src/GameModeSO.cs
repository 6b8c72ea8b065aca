/*
 * Asset holding a game mode's id and name as serialized fields, readable through properties. The
 * menu entry creates new assets of this type.
 */
using Unity.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "GameMode", menuName = "CreateNewMode")]
public class GameModeSO : ScriptableObject
{
    [Tooltip("Mode settings")]
    [ReadOnly] [SerializeField] private uint modeId;
    [ReadOnly] [SerializeField] private string modeName;

    public uint ModeID => modeId;
    public string ModeName => modeName;
}
