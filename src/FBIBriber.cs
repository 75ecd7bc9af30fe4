/*
 * A building that bribes the FBI agents inside its trigger. Each agent that enters joins bribees
 * and gets a money-particle stream that follows it. While cash covers the cost, each frame drains
 * cash in proportion to the number of bribees and lowers each live bribee's Suspicion. When cash
 * runs short, the particles are paused and suspicion is left alone. Agents leave the list through
 * TriggerLeft, through RemoveFBI, or when Update finds them destroyed or leaving. Every 50 spent
 * raises a money sign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FBIBriber : Building
{
    private List<FBI> bribees;

    private float cashlost;

    /// <summary>
    /// Time scale of the bribed FBI's suspicion decrease, multiplied by the number of bribees
    /// </summary>
    public float closeFbiSuspDecTime = 30f;

    public float cashLostToEachFBIPerSec = 30;

    public Transform moneySignPrefab;

    public ParticleFollow moneyParticlePrefab;
    private Dictionary<FBI, ParticleFollow> moneyParticles;

    private bool isValid = true;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            return isValid
                && Logic.cash >= base.cashCost
                && Logic.koolAid >= base.koolCost
                && Logic.fbiLevel >= prereqFBILevel;
        }
        set
        {
            isValid = value;
        }
    }

    protected override string InfoCard
    {
        get
        {
            return buttonTooltip + "\nSpending " + (cashLostToEachFBIPerSec * bribees.Count).ToString("c0") + " per second bribing FBI";
        }
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        bribees = new List<FBI>();
        moneyParticles = new Dictionary<FBI, ParticleFollow>();
    }

    protected override void Update()
    {
        base.Update();

        // With 2 bribees at 30 per second and a 0.02-second frame, this frame costs 1.2.
        float cashToRemove = bribees.Count > 0 ? cashLostToEachFBIPerSec * bribees.Count * Time.deltaTime : 0;
        if (Logic.cash > cashToRemove)
        {
            FBI badFBI = null;
            // Each agent's suspicion falls by deltaTime over (30 × bribee count), so with 2
            // bribees each loses 1/60 per second; more bribees slow the decrease for each of them.
            float timeLength = closeFbiSuspDecTime * bribees.Count;
            foreach(var pair in moneyParticles)
            {
                pair.Value.Thin(bribees.Count > 1);
            }

            foreach (FBI fbi in bribees)
            {
                // Only one bad agent is remembered and removed after the loop, because removing it
                // inside the foreach would break the enumeration. Several bad agents are therefore
                // cleared over several frames.
                if (fbi == null || fbi.isLeaving)
                    badFBI = fbi;
                else
                    fbi.Suspicion -= Time.deltaTime / timeLength;
            }

            // Compared as an object, since a destroyed agent equals null.
            if ((object)badFBI != null)
                RemoveFBI(badFBI);

            Logic.cash -= cashToRemove;
            cashlost += cashToRemove;
            // cashlost keeps adding up; once it passes 50 it wraps with Repeat (51.2 becomes 1.2),
            // and one money sign rises.
            if (cashlost > 50f)
            {
                cashlost = Mathf.Repeat(cashlost, 50f);
                StartCoroutine(MoneySign());
            }

            Logic.cash = Mathf.Max(Logic.cash, 0);
        }
        else
        {
            // Stopping Pause before starting it again keeps one Pause coroutine per stream,
            // restarted on every frame that cash is short.
            foreach (var pair in moneyParticles)
            {
                pair.Value.StopCoroutine("Pause");
                pair.Value.StartCoroutine("Pause");
            }
        }
    }

    /// <summary>
    /// An agent must not be added again while it is still listed, because Dictionary.Add throws on
    /// a key it already holds.
    /// </summary>
    public void AddBribee(FBI newFBI)
    {
        bribees.Add(newFBI);
        newFBI.bribers.Add(this);

        // The particle stream starts at local offset (3, 15, 3) above this building and follows
        // the agent.
        ParticleFollow p = (ParticleFollow)Instantiate(moneyParticlePrefab, transform.TransformPoint(3f, 15f, 3f), Quaternion.identity);
        p.toFollow = newFBI.transform;
        moneyParticles.Add(newFBI, p);
    }

    private void TriggerEntered(Transform other)
    {
        FBI fbi = other.GetComponent<FBI>();
        // Agents that are already leaving are not bribed.
        if (fbi != null && !fbi.isLeaving)
        {
            Debug.Log("adding fbi");
            AddBribee(fbi);
        }
    }

    private void TriggerLeft(Transform other)
    {
        FBI fbi = other.GetComponent<FBI>();
        if (fbi != null)
        {
            RemoveFBI(fbi);
        }
    }

    public void RemoveFBI(FBI fbi)
    {
        // Agents that are not listed are ignored, so repeated removal calls do no harm.
        if (!bribees.Contains(fbi))
            return;

        ParticleFollow p;
        if (moneyParticles.TryGetValue(fbi, out p))
        {
            Destroy(p.gameObject);
        }
        moneyParticles.Remove(fbi);
        bribees.Remove(fbi);
    }

    IEnumerator MoneySign()
    {
        // The sign rises 0.15 units every 0.03 seconds, about 5 units a second, for 3 seconds and
        // is then destroyed.
        Transform sign = (Transform)Instantiate(moneySignPrefab, transform.position, transform.rotation);
        float timeStarted = Time.time;

        while (Time.time - timeStarted < 3f)
        {
            sign.Translate(5f * 0.03f * Vector3.up);
            yield return new WaitForSeconds(0.03f);
        }

        Destroy(sign.gameObject);
    }
}
