/*
 * Serializable record tying a chapter to an event condition string and a Fungus global variable
 * condition.
 */
using UnityEngine;
using Fungus;

[System.Serializable]
public class EventChapter
{
    public enum chap
    {
        Chapter1,
        Chapter2,
        Chapter3,
        Chapter4,
        Chapter5
    }

    public chap chapter;
    public string eventCondition;
    public GlobalVariableCondition SetCondition;
}
