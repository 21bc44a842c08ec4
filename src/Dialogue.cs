/*
 * Shows a modal dialogue panel with an actor's portrait, name and message, and pauses time through
 * TimeController until the player answers. OK and Skip both hide the panel and restore the time
 * scale. OK then tells ScriptEditor to advance one step, and Skip tells it to skip the dialogue.
 * Actors are looked up in ActorList by their enum ID.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Dialogue : Singleton<Dialogue>
{
    [System.Serializable]
    public enum Actors
    {
        SarahDirt,
        SarahDirtAgressive,
        SarahDirtTaunt,
        SarahClean,
        DrHiggs,
        KobyParker,
        Logo,
        BrianJones,
        JohnDorian
    }

    [System.Serializable]
    public class Actor
    {
        public string ActorName;
        public Actors ActorID;
        public Sprite ActorSprite;
    }

    public GameObject DualogueObject;
    public UnityEngine.UI.Image ActorIamge;
    public TextMeshProUGUI ActorName;
    public TextMeshProUGUI Message;

    public List<Actor> ActorList = new List<Actor>();

    public GameObject OkButton;
    public GameObject NextButton;
    public GameObject SkipButton;

    public void ShowDialogue(Actors actor, string message, bool DialogueNext = false)
    {
        Camera.main.SendMessage("PlaySound", "Bell");

        Actor ActorObject = null;
        // The loop does not stop at a match, so with duplicate IDs the last entry wins.
        for (int i = 0; i < ActorList.Count; i++)
        {
            if (ActorList[i].ActorID == actor)
            {
                ActorObject = ActorList[i];
            }
        }

        if (ActorObject == null)
        {
            // An actor missing from ActorList is only logged. The bell has already played, but the
            // panel stays hidden and time is not paused.
            Dispather.GetInstance().Logger.WriteLog(new[] { "Cannot find ", actor.ToString(), " actor" });
            return;
        }

        ActorIamge.sprite = ActorObject.ActorSprite;

        ActorName.text = ActorObject.ActorName;
        Message.text = message;
        // A follow-up dialogue shows Next and Skip instead of OK.
        OkButton.SetActive(!DialogueNext);
        NextButton.SetActive(DialogueNext);
        SkipButton.SetActive(DialogueNext);
        DualogueObject.SetActive(true);
        TimeController.GetInstance().SetTimeScale(0, false);
    }

    public void OK()
    {
        Camera.main.SendMessage("PlaySound", "Dialogue");
        DualogueObject.SetActive(false);
        TimeController.GetInstance().SetTimeScale(1,true);
        ScriptEditor.GetInstance().NextStep();
    }

    public void Skip()
    {
        Camera.main.SendMessage("PlaySound", "Dialogue");
        DualogueObject.SetActive(false);
        TimeController.GetInstance().SetTimeScale(1, true);
        ScriptEditor.GetInstance().SkipDialogue();

    }
}
