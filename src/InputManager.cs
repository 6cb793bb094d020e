/*
 * Tracks eight virtual buttons, the four arrows and A to D, each as a small per-frame state
 * machine fed both by Unity's Input axes and buttons and by the on-screen buttons. A press moves a
 * button from Off to ButtonDown; LateUpdate promotes that to ButtonPressed and turns ButtonUp back
 * into Off, so the edge states last about one frame. Update polls Input through GetInputButtons,
 * while PointerEnter and PointerExit take a button name string. Both sources write the same
 * properties, so a button already held by one source ignores a press from the other.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{

    /// <summary>
    /// Off, then ButtonDown on the press frame, ButtonPressed while held, ButtonUp on the release
    /// frame, then Off again.
    /// </summary>
    public enum ButtonStates
    {
        Off,
        ButtonDown,
        ButtonPressed,
        ButtonUp
    }

    /// <summary>
    /// Other components read these; only this class or a subclass writes them.
    /// </summary>
    public ButtonStates ArrowLeft { get; protected set; }
    public ButtonStates ArrowRight { get; protected set; }
    public ButtonStates ArrowUp { get; protected set; }
    public ButtonStates ArrowDown { get; protected set; }
    /// <summary>
    /// A to D come from Input buttons A to D and from the on-screen names BtnA to BtnD.
    /// </summary>
    public ButtonStates AButton { get; protected set; }
    public ButtonStates BButton { get; protected set; }
    public ButtonStates CButton { get; protected set; }
    public ButtonStates DButton { get; protected set; }

    /// <summary>
    /// Starting every button at Off lets the first press pass the Off checks in GetInputButtons and
    /// PointerEnter.
    /// </summary>
    void Awake()
    {
        ArrowLeft = ButtonStates.Off;
        ArrowRight = ButtonStates.Off;
        ArrowUp = ButtonStates.Off;
        ArrowDown = ButtonStates.Off;
        AButton = ButtonStates.Off;
        BButton = ButtonStates.Off;
        CButton = ButtonStates.Off;
        DButton = ButtonStates.Off;

    }

    /// <summary>
    /// Runs before LateUpdate each frame; the Input state itself is read by GetInputButtons at its
    /// end.
    /// </summary>
    void Update()
    {
        if (ArrowLeft == ButtonStates.ButtonPressed)
        {
            ArrowLeft = ButtonStates.ButtonPressed;
        }

        if (ArrowRight == ButtonStates.ButtonPressed)
        {
            ArrowRight = ButtonStates.ButtonPressed;
        }

        if (ArrowUp == ButtonStates.ButtonPressed)
        {
            ArrowUp = ButtonStates.ButtonPressed;
        }

        if (ArrowDown == ButtonStates.ButtonPressed)
        {
            ArrowDown = ButtonStates.ButtonPressed;
        }

        if (AButton == ButtonStates.ButtonPressed)
        {
            AButton = ButtonStates.ButtonPressed;
        }

        if (BButton == ButtonStates.ButtonPressed)
        {
            BButton = ButtonStates.ButtonPressed;
        }

        if (CButton == ButtonStates.ButtonPressed)
        {
            CButton = ButtonStates.ButtonPressed;
        }

        if (DButton == ButtonStates.ButtonPressed)
        {
            DButton = ButtonStates.ButtonPressed;
        }

        // New edges set here stay readable by any script that checks them later in the frame,
        // until LateUpdate advances them.
        GetInputButtons();
    }
    /// <summary>
    /// Runs after every Update, so a ButtonDown set this frame becomes ButtonPressed and a ButtonUp
    /// becomes Off before the next poll; e.g. pressing A gives ButtonDown in frame 1's Update and
    /// ButtonPressed from its LateUpdate on, and releasing it gives ButtonUp in that frame's Update
    /// and Off after its LateUpdate.
    /// </summary>
    void LateUpdate()
    {
        if (ArrowLeft == ButtonStates.ButtonDown)
        {
            ArrowLeft = ButtonStates.ButtonPressed;
        }

        if (ArrowLeft == ButtonStates.ButtonUp)
        {
            ArrowLeft = ButtonStates.Off;
        }

        if (ArrowRight == ButtonStates.ButtonDown)
        {
            ArrowRight = ButtonStates.ButtonPressed;
        }

        if (ArrowRight == ButtonStates.ButtonUp)
        {
            ArrowRight = ButtonStates.Off;
        }

        if (ArrowUp == ButtonStates.ButtonDown)
        {
            ArrowUp = ButtonStates.ButtonPressed;
        }

        if (ArrowUp == ButtonStates.ButtonUp)
        {
            ArrowUp = ButtonStates.Off;
        }

        if (ArrowDown == ButtonStates.ButtonDown)
        {
            ArrowDown = ButtonStates.ButtonPressed;
        }

        if (ArrowDown == ButtonStates.ButtonUp)
        {
            ArrowDown = ButtonStates.Off;
        }

        if (AButton == ButtonStates.ButtonDown)
        {
            AButton = ButtonStates.ButtonPressed;
        }

        if (AButton == ButtonStates.ButtonUp)
        {
            AButton = ButtonStates.Off;
        }

        if (BButton == ButtonStates.ButtonDown)
        {
            BButton = ButtonStates.ButtonPressed;
        }

        if (BButton == ButtonStates.ButtonUp)
        {
            BButton = ButtonStates.Off;
        }
        if (CButton == ButtonStates.ButtonDown)
        {
            CButton = ButtonStates.ButtonPressed;
        }

        if (CButton == ButtonStates.ButtonUp)
        {
            CButton = ButtonStates.Off;
        }

        if (DButton == ButtonStates.ButtonDown)
        {
            DButton = ButtonStates.ButtonPressed;
        }

        if (DButton == ButtonStates.ButtonUp)
        {
            DButton = ButtonStates.Off;
        }

    }

    /// <summary>
    /// Reads Input Manager axes named Horizontal and Vertical and buttons named A to D; these names
    /// must exist in the project's input settings, or Input throws an exception.
    /// </summary>
    void GetInputButtons()
    {
        // While the axis is held, the sign of its value picks the side, which is marked
        // ButtonPressed every frame; a value of exactly 0 marks neither side.
        if (Input.GetButton("Horizontal")) // WAS D LRUD
        {
            float horizontalButtons = Input.GetAxis("Horizontal");
            {
                if (horizontalButtons > 0)
                {
                    ArrowRight = ButtonStates.ButtonPressed;
                }
                else if (horizontalButtons < 0)
                {
                    ArrowLeft = ButtonStates.ButtonPressed;
                }
            }
        }

        if (Input.GetButtonDown("Horizontal")) // WAS D LRUD
        {
            float horizontalButtons = Input.GetAxis("Horizontal");

            // A side the held check above already marked stays as it is, and the Vertical and A-D
            // checks below still run this frame.
            if (horizontalButtons > 0)
            {
                if (ArrowRight == ButtonStates.Off)
                    ArrowRight = ButtonStates.ButtonDown;
            }
            else if (horizontalButtons < 0)
            {
                if (ArrowLeft == ButtonStates.Off)
                    ArrowLeft = ButtonStates.ButtonDown;
            }
        }

        // The release of the Horizontal axis does not say which side was let go, so both sides go
        // to ButtonUp and LateUpdate then sets both Off; e.g. releasing right also moves an idle
        // left from Off to ButtonUp for one frame.
        if (Input.GetButtonUp("Horizontal"))
        {
            ArrowRight = ButtonStates.ButtonUp;
            ArrowLeft = ButtonStates.ButtonUp;
        }

        // Same scheme as Horizontal, with positive values meaning up.
        if (Input.GetButton("Vertical")) // WAS D LRUD
        {
            float verticalButtons = Input.GetAxis("Vertical");
            {
                if (verticalButtons > 0)
                {
                    ArrowUp = ButtonStates.ButtonPressed;
                }
                else if (verticalButtons < 0)
                {
                    ArrowDown = ButtonStates.ButtonPressed;
                }
            }
        }

        // Press edge for up or down; it applies only to a direction still Off, as with Horizontal.
        if (Input.GetButtonDown("Vertical")) // WAS D LRUD
        {
            float verticalButtons = Input.GetAxis("Vertical");

            if (verticalButtons > 0)
            {
                if (ArrowUp == ButtonStates.Off)
                    ArrowUp = ButtonStates.ButtonDown;
            }
            else if (verticalButtons < 0)
            {
                if (ArrowDown == ButtonStates.Off)
                    ArrowDown = ButtonStates.ButtonDown;
            }
        }

        // As with Horizontal, both vertical directions get ButtonUp.
        if (Input.GetButtonUp("Vertical"))
        {
            ArrowUp = ButtonStates.ButtonUp;
            ArrowDown = ButtonStates.ButtonUp;

        }

        // A new press counts only from Off, so a button already held through an on-screen button
        // is not restarted.
        if (Input.GetButtonDown("A"))
        {
            if (AButton != ButtonStates.Off)
            {
                return;
            }
            AButton = ButtonStates.ButtonDown;
        }

        // A release counts only if the button was down or held, so a release with no recorded
        // press changes nothing.
        if (Input.GetButtonUp("A"))
        {
            if (AButton != ButtonStates.ButtonPressed && AButton != ButtonStates.ButtonDown)
                return;

            AButton = ButtonStates.ButtonUp;
        }

        if (Input.GetButtonDown("B"))
        {
            if (BButton != ButtonStates.Off)
            {
                return;
            }
            BButton = ButtonStates.ButtonDown;
        }

        if (Input.GetButtonUp("B"))
        {
            if (BButton != ButtonStates.ButtonPressed && BButton != ButtonStates.ButtonDown)
                return;

            BButton = ButtonStates.ButtonUp;
        }


        if (Input.GetButtonDown("C"))
        {
            if (CButton != ButtonStates.Off)
            {
                return;
            }
            CButton = ButtonStates.ButtonDown;
        }

        if (Input.GetButtonUp("C"))
        {
            if (CButton != ButtonStates.ButtonPressed && CButton != ButtonStates.ButtonDown)
                return;

            CButton = ButtonStates.ButtonUp;
        }
        if (Input.GetButtonDown("D"))
        {
            if (DButton != ButtonStates.Off)
            {
                return;
            }
            DButton = ButtonStates.ButtonDown;
        }

        if (Input.GetButtonUp("D"))
        {
            if (DButton != ButtonStates.ButtonPressed && DButton != ButtonStates.ButtonDown)
                return;

            DButton = ButtonStates.ButtonUp;
        }


    }


    /// <summary>
    /// Takes the name of the on-screen button touched, and names outside the switch are ignored.
    /// Like a key press, it only moves a button from Off to ButtonDown, so LateUpdate carries touch
    /// and keyboard presses through the same states.
    /// </summary>
    public void PointerEnter(string btn)
    {
        switch (btn)
        {
            case "ArrowRight":
                if (ArrowRight != ButtonStates.Off)
                    return;
                else
                    ArrowRight = ButtonStates.ButtonDown;
                break;
            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.Off)
                    return;
                else
                    ArrowLeft = ButtonStates.ButtonDown;
                break;
            case "ArrowUp":
                if (ArrowUp != ButtonStates.Off)
                    return;
                else
                    ArrowUp = ButtonStates.ButtonDown;
                break;
            case "ArrowDown":
                if (ArrowDown != ButtonStates.Off)
                    return;
                else
                    ArrowDown = ButtonStates.ButtonDown;
                break;
            case "BtnA":
                if (AButton != ButtonStates.Off)
                {
                    return;
                }
                AButton = ButtonStates.ButtonDown;
                break;
            case "BtnB":
                if (BButton != ButtonStates.Off)
                {
                    return;
                }
                BButton = ButtonStates.ButtonDown;
                break;
            case "BtnC":
                if (CButton != ButtonStates.Off)
                {
                    return;
                }
                CButton = ButtonStates.ButtonDown;
                break;
            case "BtnD":
                if (DButton != ButtonStates.Off)
                {
                    return;
                }
                DButton = ButtonStates.ButtonDown;
                break;
        }
    }

    /// <summary>
    /// Ends a touch press: ButtonUp is set only from ButtonDown or ButtonPressed, so an exit with
    /// no matching enter, or a second exit, leaves the state as it is.
    /// </summary>
    public void PointerExit(string btn)
    {
        switch (btn)
        {
            case "ArrowRight":
                if (ArrowRight != ButtonStates.ButtonPressed && ArrowRight != ButtonStates.ButtonDown)
                    return;
                else
                    ArrowRight = ButtonStates.ButtonUp;
                break;
            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.ButtonPressed && ArrowLeft != ButtonStates.ButtonDown)
                    return;
                else
                    ArrowLeft = ButtonStates.ButtonUp;
                break;
            case "ArrowUp":
                if (ArrowUp != ButtonStates.ButtonPressed && ArrowUp != ButtonStates.ButtonDown)
                    return;
                else
                    ArrowUp = ButtonStates.ButtonUp;
                break;
            case "ArrowDown":
                if (ArrowDown != ButtonStates.ButtonPressed && ArrowDown != ButtonStates.ButtonDown)
                    return;
                else
                    ArrowDown = ButtonStates.ButtonUp;
                break;
            case "BtnA":
                if (AButton != ButtonStates.ButtonPressed && AButton != ButtonStates.ButtonDown)
                    return;

                AButton = ButtonStates.ButtonUp;
                break;
            case "BtnB":
                if (BButton != ButtonStates.ButtonPressed && BButton != ButtonStates.ButtonDown)
                    return;

                BButton = ButtonStates.ButtonUp;
                break;
            case "BtnC":
                if (CButton != ButtonStates.ButtonPressed && CButton != ButtonStates.ButtonDown)
                    return;

                CButton = ButtonStates.ButtonUp;
                break;
            case "BtnD":
                if (DButton != ButtonStates.ButtonPressed && DButton != ButtonStates.ButtonDown)
                    return;

                DButton = ButtonStates.ButtonUp;
                break;
        }

    }

}
