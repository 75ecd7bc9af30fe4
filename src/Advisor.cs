/*
 * Every 50 seconds, starting at once, reads the shared Logic counters and posts up to three
 * independent advisor notices: more than 5 idle acolytes, more than 2 vacant buildings, or more
 * than 30 spare beds.
 */
using UnityEngine;

public class Advisor : MonoBehaviour
{
    void Start()
    {
        InvokeRepeating("CheckOptimized", 0, 50);
    }

    void CheckOptimized()
    {
        if (Logic.unemployed > 5)
        {
            Notify("Father, we have " + Logic.unemployed + " idle acolytes. Construct other buildings to employ them!");
        }
        if (Logic.vacantBldgs.Count > 2)
        {
            int i = 0;
            // Adds up the unfilled places in every vacant building; for example, spaces of 5 and 3
            // with 2 and 0 employees give 6.
            foreach (Building b in Logic.vacantBldgs)
                i += b.employeeSpace - b.Employees;
            Notify("Father, we have " + i + " empty positions, we need more acolytes to staff them...");
        }
        if (Logic.followerSpace - Logic.followers > 30)
        {
            Notify("Father, we have " + (Logic.followerSpace - Logic.followers) + " empty beds. Send the Van out to recruit more acolytes?");
        }
    }

    void Notify(string msg)
    {
        NotificationManager.NewNotify(NotifyIcon.Advisor, msg, null);
    }
}
