/*
 * Asset holding one player's score, so it lives outside the scene that changes it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScoreData", menuName = "Custom Scriptables/ScoreData")]
public class ScoreData : ScriptableObject
{
    public int Score;
}
