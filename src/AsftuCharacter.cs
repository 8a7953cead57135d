/*
 * Tags a scene object with the AsftuCharacterName value it stands for.
 */
using UnityEngine;

public class AsftuCharacter : MonoBehaviour
{
    public AsftuCharacterName characterName;
}
