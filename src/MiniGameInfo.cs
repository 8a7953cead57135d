/*
 * Holds a title and an instruction string, both set on the component.
 */
using UnityEngine;

public class MiniGameInfo : MonoBehaviour
{
    public string Title;
    public string Instruction;
}
