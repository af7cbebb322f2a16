/*
 * Each frame, checks six buttons through ControllerMgr in a fixed order: A, B, X, Y, L1, L2. For
 * each button that went down, it calls SendMessage with the method name held in that button's
 * field, reaching methods on components of this GameObject.
 */
using UnityEngine;

public class HotKeys : MonoBehaviour
{
    public string messageA;

    public string messageB;

    public string messageX;

    public string messageY;

    public string messageL1;

    public string messageL2;

    // Update is called once per frame
    void Update()
    {
        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_A))
        {
            // An empty name for a pressed button returns from Update entirely. Buttons later in
            // the order that were also pressed on this frame then send nothing.
            if (string.IsNullOrEmpty(messageA))
            {
                return;
            }

            // With Unity's default options, SendMessage logs an error if no component on this
            // object has a method of that name.
            SendMessage(messageA);
        }

        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_B))
        {
            if (string.IsNullOrEmpty(messageB))
            {
                return;
            }

            SendMessage(messageB);
        }

        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_X))
        {
            if (string.IsNullOrEmpty(messageX))
            {
                return;
            }

            SendMessage(messageX);
        }

        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_Y))
        {
            if (string.IsNullOrEmpty(messageY))
            {
                return;
            }

            SendMessage(messageY);
        }

        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_L1))
        {
            if (string.IsNullOrEmpty(messageL1))
            {
                return;
            }

            SendMessage(messageL1);
        }

        if (ControllerMgr.GetButtonDown(UIButtons.BUTTON_L2))
        {
            if (string.IsNullOrEmpty(messageL2))
            {
                return;
            }

            SendMessage(messageL2);
        }
    }
}
