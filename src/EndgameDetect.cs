/*
 * When the object tagged Recruiter enters this trigger, starts the EndScreen fade on the Endgame
 * found on the object tagged End.
 */
using UnityEngine;

public class EndgameDetect : MonoBehaviour
{
    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Recruiter")
        {
            GameObject.FindWithTag("End").GetComponent<Endgame>().StartCoroutine("EndScreen");
        }
    }
}
