/*
 * When anything enters this trigger, starts EndTutorial on the Intro object and destroys itself,
 * so it fires only once.
 */
using UnityEngine;

public class IntroTownDetect : MonoBehaviour
{
    private void OnTriggerEnter(Collider c)
    {
        GameObject.Find("Intro").GetComponent<IntroTutorial>().StartCoroutine("EndTutorial");
        Destroy(gameObject);
    }
}
