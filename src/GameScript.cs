/*
 * ScriptableObject asset storing ScriptEditor script steps and dialogue entries as serialized
 * lists, created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameScript : ScriptableObject
{

    #region ScriptEditorData

    public List<ScriptEditor.Script> Script = new List<ScriptEditor.Script>();
    public List<ScriptEditor.DialogueEntry> Dialogues = new List<ScriptEditor.DialogueEntry>();

    #endregion

 
}
