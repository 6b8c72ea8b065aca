/*
 * Asset holding a team's id and colour as serialized fields, readable through properties. The menu
 * entry creates new assets of this type.
 */
using Unity.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultTeam", menuName = "CreateNewTeam")]
public class TeamSO : ScriptableObject
{
    [Tooltip("Team settings")]
    [ReadOnly] [SerializeField] private uint teamId;
    [ReadOnly] [SerializeField] private Color teamColor;

    public uint TeamId => teamId;
    public Color TeamColor => teamColor;
}
