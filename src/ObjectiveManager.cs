/*
 * Receives the script's goals by SendMessage on the object named "ObjectiveManager": kill a number
 * of zombies, survive a number of seconds, or reach a named object. A met goal steps the script
 * with ScriptEditor.NextStep. The timer shows its last ten seconds as the messages "10" to "1",
 * which the message box also speaks.
 */
using System.Collections;
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    /// <summary>
    /// How near, on the ground plane, the player must come to a go-to target.
    /// </summary>
    public float Reach = 2f;

    private int FragGoal;
    private int KillsAtStart;
    private Transform Target;

    void SetFragGoal(float goal)
    {
        KillsAtStart = Singleton<StatisticsManager>.GetInstance().Kills;
        FragGoal = (int)goal;
    }

    void SetTimerGoal(float goal)
    {
        StartCoroutine(Timer(goal));
    }

    IEnumerator Timer(float goal)
    {
        if (goal > 10)
            yield return new WaitForSeconds(goal - 10);
        for (int i = Mathf.Min(10, (int)goal); i > 0; i--)
        {
            // Shown for 0.7 s with a 0.3 s gap, so each number takes one second of the queue.
            Singleton<MessageBox>.GetInstance().ShowMessage(i.ToString(), MessageBox.MessageType.Big, 0.7f, 0.3f);
            yield return new WaitForSeconds(1f);
        }
        Singleton<ScriptEditor>.GetInstance().NextStep();
    }

    /// <summary>
    /// The three go-to goals are checked alike: the distance is measured to where the target is
    /// each frame, so a moving agent is followed too.
    /// </summary>
    void SetGoToTarget(string ObjectName)
    {
        Target = GameObject.Find(ObjectName).transform;
    }

    void SetGoToTargetHidden(string ObjectName)
    {
        Target = GameObject.Find(ObjectName).transform;
    }

    void SetGoToTargetMoving(string ObjectName)
    {
        Target = GameObject.Find(ObjectName).transform;
    }

    void Update()
    {
        if (FragGoal > 0 && Singleton<StatisticsManager>.GetInstance().Kills - KillsAtStart >= FragGoal)
        {
            FragGoal = 0;
            Singleton<ScriptEditor>.GetInstance().NextStep();
        }

        if (Target != null)
        {
            Vector3 distance = Target.position - Singleton<LoadGameplayComponent>.GetInstance().PlayerGO.transform.position;
            distance.y = 0;
            if (distance.magnitude < Reach)
            {
                Target = null;
                Singleton<ScriptEditor>.GetInstance().NextStep();
            }
        }
    }
}
