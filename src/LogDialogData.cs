/*
 * Serializable dialog-log entry whose constructor sets only the dialog and speaker ids.
 */
using System;
using UnityEngine;

[Serializable]
public class LogDialogData
{
    public string scene, dID, cID;
    public LogDialogData(string dialogId, string characterNameId)
    {
        dID = dialogId;
        cID = characterNameId;
    }
}
