/*
 * Builds a passenger-selection screen over eight driver slots and scales a fixed 1024x768 layout
 * to any screen size. Awake caches each texture's original inset and each tagged button's starting
 * position, loads the eight names from Global.DriverInfo, and hides empty slots and the slot
 * already chosen as driver. StretchKeepAspect and OnGUI recompute every position from those cached
 * originals on each call, so repeated layouts never compound. ButtonClick takes the name of the
 * pressed button and drives pop-ups, adding, deleting and selecting passengers, and writes the
 * choice into DriverLibrary. The fields deleteSelected, nameEntered and the enabled flags of the
 * pop-up textures act as the screen's shared state between ButtonClick and OnGUI.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SelectPassengerScreen : MonoBehaviour
{
    /// <summary>
    /// While this texture is enabled, OnGUI still lays out buttons and drivers but draws no text
    /// field or name labels.
    /// </summary>
    public GUITexture quitMessage;
    public AudioClip addDriverSound;
    private GUITexture background;
    private Rect backgroundOriginalInset;
    /// <summary>
    /// GUITextures found under the "Buttons" object; index i here matches index i in
    /// buttonTexturesOriginalInset.
    /// </summary>
    private Array buttonTextures;
    /// <summary>
    /// Insets captured once in Awake; StretchKeepAspect always scales from these, never from the
    /// current inset.
    /// </summary>
    private Rect[] buttonTexturesOriginalInset;
    private Array buttons;
    /// <summary>
    /// Starting positions of objects tagged "Button", parallel to buttons and read by OnGUI on
    /// every layout pass.
    /// </summary>
    private Vector3[] buttonOriginalPosition;
    private float targetResolutionWidth;
    private float targetResolutionHeight;
    /// <summary>
    /// Set by StretchKeepAspect: screen height / 768 on screens at least 4:3, otherwise screen
    /// width / 1024.
    /// </summary>
    private float scaleFactor;
    private GUIStyle textStyle;
    public Font textFont;
    public GameObject[] drivers;
    public Vector2[] driverNameOffsets;
    /// <summary>
    /// Eight names indexed by slot id minus one; an empty string marks an unused slot.
    /// </summary>
    public string[] driverNames;
    public GUITexture[] driverNameSelected;
    public GUITexture[] driverNameDisabled;
    public GUITexture continueInactive;
    public GUITexture enterNewDriver;
    public GUITexture newDriverInactive;
    public GUITexture okButton;
    public GUITexture popUpQuitButton;
    public GUITexture deleteWarning;
    public GUITexture yesButton;
    public GUITexture noButton;
    /// <summary>
    /// Zero means no delete is pending; otherwise the 1-based slot id waiting for Yes or No.
    /// </summary>
    public int deleteSelected;
    public string nameEntered;
    public Vector2 nameEnteredPos;
    private GUIStyle nameEnteredStyle;
    public Font nameEnteredFont;
    public Vector2 instructionPos;
    public GUIStyle instructionStyle;
    /// <summary>
    /// Zero-based slot whose selection highlight is shown, so the old highlight can be hidden
    /// before a new one is shown.
    /// </summary>
    private int passengerIndex;
    /// <summary>
    /// Starting x and y of each driver object, used as packed layout positions: visible drivers
    /// fill these in order.
    /// </summary>
    private Vector2[] buttonPos;

    public SelectPassengerScreen()
    {
        // All layout values in this class are authored for a 1024x768 screen.
        this.targetResolutionWidth = 1024f;
        this.targetResolutionHeight = 768f;
        this.passengerIndex = 0;
    }

    public void Awake()
    {
        // Every original size and position is read before any scaling, because the later layout
        // passes rely on unscaled values.
        this.background = (GUITexture)GameObject.Find("Background").GetComponent(typeof(GUITexture));
        this.backgroundOriginalInset = this.background.pixelInset;
        this.buttonTextures = (Array)(System.Array)GameObject.Find("Buttons").GetComponentsInChildren(typeof(GUITexture));
        this.buttonTexturesOriginalInset = new Rect[(int)this.buttonTextures.length];
        int i = 0;
        while (i < this.buttonTexturesOriginalInset.Length)
        {
            // The inset is read through the dynamic runtime helper because buttonTextures is an
            // untyped UnityScript Array.
            this.buttonTexturesOriginalInset[(int)RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)] = (Rect)RuntimeServices.GetProperty(this.buttonTextures[i], "pixelInset");
            i++;
        }
        this.buttons = (Array)(System.Array)GameObject.FindGameObjectsWithTag("Button");
        this.buttonOriginalPosition = new Vector3[(int)this.buttons.length];
        int buttonIndex = 0;
        while (buttonIndex < this.buttons.length)
        {
            this.buttonOriginalPosition[(int)RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, buttonIndex)] = (Vector3)RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.buttons[buttonIndex], "transform"), "position");
            buttonIndex++;
        }
        this.textStyle = new GUIStyle();
        this.textStyle.font = this.textFont;
        this.textStyle.normal.textColor = Color.black;
        this.textStyle.alignment = TextAnchor.MiddleLeft;
        this.nameEnteredStyle = new GUIStyle();
        this.nameEnteredStyle.font = this.nameEnteredFont;
        this.nameEnteredStyle.normal.textColor = Color.black;
        this.nameEnteredStyle.alignment = TextAnchor.MiddleLeft;
        // Stays true only if none of the eight stored names is empty.
        bool allSlotsUsed = true;
        // Slot ids are 1-based here and in Global.DriverInfo, while the arrays are indexed by id
        // minus one.
        for (int id = 1; id <= 8; id++)
        {
            string driverName = Global.DriverInfo.GetName(id);
            if (driverName == string.Empty)
            {
                // An empty slot has no driver, so its object and children are hidden.
                this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, id - 1)].SetActiveRecursively(false);
                allSlotsUsed = false;
            }
            this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, id - 1)] = driverName;
            // The slot already picked as driver is hidden as well, so it cannot also be picked as
            // passenger.
            if (id == DriverLibrary.DriverID)
            {
                this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, id - 1)].SetActiveRecursively(false);
            }
        }
        if (allSlotsUsed)
        {
            // With all eight slots taken, this overlay is shown over the new-driver button.
            this.newDriverInactive.enabled = true;
        }
        this.buttonPos = new Vector2[this.drivers.Length];
        i = 0;
        while (i < this.drivers.Length)
        {
            // Only x and y are kept; OnGUI writes them back into the existing z of each driver.
            this.buttonPos[(int)RuntimeServices.NormalizeArrayIndex(this.buttonPos, i)] = new Vector2(this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, i)].transform.position.x, this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, i)].transform.position.y);
            i++;
        }
        this.deleteSelected = 0;
        // Lays out the background and button textures once before the first OnGUI pass.
        this.StretchKeepAspect();
        // OnGUI reads the current event, so it runs here only inside a GUI event.
        if (Event.current != null) this.OnGUI();
    }

    /// <summary>
    /// Handles a button press by name: fixed names such as "Back", "Ok" or "Yes", or "DriverName_n"
    /// and "Delete_n" where n is a 1-based slot id.
    /// </summary>
    public void ButtonClick(string name)
    {
        if (name == "Back")
        {
            Application.LoadLevel("select_team");
            return;
        }
        if (name == "Continue")
        {
            Application.LoadLevel("welcome");
            return;
        }
        if (name == "NewDriver")
        {
            this.enterNewDriver.enabled = true;
            this.okButton.enabled = true;
            this.popUpQuitButton.enabled = true;
            AudioSource.PlayClipAtPoint(this.addDriverSound, new Vector3(0f, 0f, 0f));
            return;
        }
        if (name == "Ok")
        {
            // When the name check fails nothing else happens, so the prompt and its buttons stay
            // open for another try.
            if (Global.DriverInfo.CheckName(this.nameEntered))
            {
                this.okButton.enabled = false;
                this.popUpQuitButton.enabled = false;
                if (this.enterNewDriver.enabled)
                {
                    this.enterNewDriver.enabled = false;
                    int slot;
                    // Finds the first empty slot in 0..7; with slot 2 free, the name goes to index
                    // 2 and is stored as driver id 3.
                    for (slot = 0; slot < 8; slot++)
                    {
                        if (this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, slot)] == string.Empty)
                        {
                            break;
                        }
                    }
                    this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, slot)] = this.nameEntered;
                    Global.DriverInfo.AddNewDriver(this.nameEntered, slot + 1);
                    this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, slot)].SetActiveRecursively(true);
                    // Selecting the new slot goes through the "DriverName_n" branch, which sets
                    // DriverLibrary's passenger id and name and moves the highlight.
                    this.ButtonClick(RuntimeServices.op_Addition("DriverName_", (slot + 1).ToString()));
                    // The search starts at the just-filled slot, so only slots after it are
                    // checked; reaching 8 means none of them is free.
                    for (; slot < 8; slot++)
                    {
                        if (this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, slot)] == string.Empty)
                        {
                            break;
                        }
                    }
                    if (slot == 8)
                    {
                        this.newDriverInactive.enabled = true;
                    }
                }
                this.nameEntered = string.Empty;
                // The new passenger is already selected, so the screen moves straight on to
                // "welcome" after an add.
                Application.LoadLevel("welcome");
                return;
            }
        }
        else
        {
            if (name == "Yes")
            {
                // deleteSelected holds a 1-based id, which is why the array writes below subtract
                // one.
                Global.DriverInfo.DeleteDriver(this.deleteSelected);
                this.deleteWarning.enabled = false;
                this.yesButton.enabled = false;
                this.noButton.enabled = false;
                this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, this.deleteSelected - 1)].SetActiveRecursively(false);
                this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, this.deleteSelected - 1)] = string.Empty;
                // Deleting the selected passenger also clears the selection.
                if (DriverLibrary.PassengerID == this.deleteSelected)
                {
                    this.driverNameSelected[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameSelected, this.deleteSelected - 1)].enabled = false;
                    DriverLibrary.PassengerID = 0;
                    DriverLibrary.PassengerName = string.Empty;
                }
                this.deleteSelected = 0;
                // After a delete at least one slot is free again, so the "no free slot" overlay is
                // hidden.
                this.newDriverInactive.enabled = false;
                this.popUpQuitButton.enabled = false;
                // This overlay is shown on the continue button after every delete, whether or not
                // the deleted slot was the selected passenger.
                this.continueInactive.enabled = true;
                return;
            }
            if (name == "No")
            {
                this.deleteWarning.enabled = false;
                this.yesButton.enabled = false;
                this.noButton.enabled = false;
                this.popUpQuitButton.enabled = false;
                // Setting this back to zero lets OnGUI draw the name labels again.
                this.deleteSelected = 0;
                return;
            }
            if (name == "PopUpQuit")
            {
                this.enterNewDriver.enabled = false;
                this.okButton.enabled = false;
                this.popUpQuitButton.enabled = false;
                this.nameEntered = string.Empty;
                this.deleteSelected = 0;
                return;
            }
            // For "DriverName_4" this gives ["DriverName", "4"] and id 4; a name without a number
            // after an underscore throws at the parse.
            string[] parts = name.Split(new string[]
            {
                "_"
            }, StringSplitOptions.RemoveEmptyEntries);
            int id = int.Parse(parts[1]);
            if (parts[0] == "DriverName")
            {
                this.continueInactive.enabled = false;
                // Hides the highlight of the slot chosen before, found through passengerIndex.
                this.driverNameSelected[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameSelected, this.passengerIndex)].enabled = false;
                DriverLibrary.PassengerID = id;
                DriverLibrary.PassengerName = this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, id - 1)];
                // Stored zero-based so the next selection can hide this highlight.
                this.passengerIndex = id - 1;
                this.driverNameSelected[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameSelected, id - 1)].enabled = true;
                return;
            }
            if (parts[0] == "Delete")
            {
                // This only opens the confirmation; the delete happens on "Yes", and "No" or
                // "PopUpQuit" clear deleteSelected.
                this.deleteSelected = id;
                this.deleteWarning.enabled = true;
                this.yesButton.enabled = true;
                this.noButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Returns true only when all eight stored names are empty, and stops at the first non-empty
    /// name.
    /// </summary>
    public bool DriversEmpty()
    {
        for (int i = 0; i < 8; i++)
        {
            if (this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, i)] != string.Empty)
            {
                return false;
            }
        }
        return true;
    }

    public void OnGUI()
    {
        // Pressing Return while the new-driver prompt is open acts like the Ok button.
        if (Event.current.Equals(Event.KeyboardEvent("return")) && this.enterNewDriver.enabled)
        {
            this.ButtonClick("Ok");
        }
        GUI.skin.settings.cursorColor = Color.black;
        // The texture layout is redone on every GUI event, so it follows changes in screen size.
        this.StretchKeepAspect();
        float deviceAspectRatio = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
        float guiScaleRatio = 0f;
        float horizontalOffset = 0f;
        float verticalOffset = 0f;
        // Screens at least as wide as 4:3 scale by height and are pillarboxed. At 1920x1080, scale
        // = 1080/768 = 1.40625, and horizontalOffset = (1920 - 1024*1.40625)/2 = (1920 - 1440)/2 = 240.
        if (!(deviceAspectRatio < 4f / 3f))
        {
            guiScaleRatio = UnityBuiltins.parseFloat(Screen.height) / this.targetResolutionHeight;
            horizontalOffset = (UnityBuiltins.parseFloat(Screen.width) - this.targetResolutionWidth * guiScaleRatio) / 2f;
            verticalOffset = 0f;
        }
        else if (deviceAspectRatio < 4f / 3f)
        {
            guiScaleRatio = UnityBuiltins.parseFloat(Screen.width) / this.targetResolutionWidth;
            horizontalOffset = 0f;
            verticalOffset = (UnityBuiltins.parseFloat(Screen.height) - this.targetResolutionHeight * guiScaleRatio) / 2f;
        }

        // Viewport x and y are scaled by how much of the screen the 1024x768 area covers. At
        // 1920x1080 the x factor is 1024*1.40625/1920 = 0.75, so x 0.5 becomes 0.375, and y keeps
        // its value.
        for (int i = 0; i < this.buttons.length; i++)
        {
            float xPos = this.buttonOriginalPosition[(int)RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)].x * this.targetResolutionWidth * guiScaleRatio / UnityBuiltins.parseFloat(Screen.width);
            object xButton = this.buttons[i];
            object xTransform = RuntimeServices.GetProperty(xButton, "transform");
            object xPosition = RuntimeServices.GetProperty(xTransform, "position");
            // Position is a value type reached through untyped objects, so the changed copy must
            // be written back through transform onto the object for the move to take effect.
            RuntimeServices.SetProperty(xPosition, "x", xPos);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(xTransform, "position", xPosition),
                new UnityRuntimeServices.MemberValueTypeChange(xButton, "transform", xTransform)
            });
            float yPos = this.buttonOriginalPosition[(int)RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)].y * this.targetResolutionHeight * guiScaleRatio / UnityBuiltins.parseFloat(Screen.height);
            object yButton = this.buttons[i];
            object yTransform = RuntimeServices.GetProperty(yButton, "transform");
            object yPosition = RuntimeServices.GetProperty(yTransform, "position");
            RuntimeServices.SetProperty(yPosition, "y", yPos);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(yTransform, "position", yPosition),
                new UnityRuntimeServices.MemberValueTypeChange(yButton, "transform", yTransform)
            });
        }
        int j = 0;
        // j counts non-empty slots, so visible drivers are packed into the first layout positions.
        // If only slots 1 and 3 are in use, slot 3's driver goes to position index 1.
        for (int k = 0; k < 8; k++)
        {
            if (this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, k)] != string.Empty)
            {
                float x = this.buttonPos[(int)RuntimeServices.NormalizeArrayIndex(this.buttonPos, j)].x * this.targetResolutionWidth * guiScaleRatio / UnityBuiltins.parseFloat(Screen.width);
                Vector3 xPosition = this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, k)].transform.position;
                xPosition.x = x;
                this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, k)].transform.position = xPosition;
                float y = this.buttonPos[(int)RuntimeServices.NormalizeArrayIndex(this.buttonPos, j)].y * this.targetResolutionHeight * guiScaleRatio / UnityBuiltins.parseFloat(Screen.height);
                Vector3 yPosition = this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, k)].transform.position;
                yPosition.y = y;
                this.drivers[(int)RuntimeServices.NormalizeArrayIndex(this.drivers, k)].transform.position = yPosition;
                j++;
            }
        }
        // After this matrix, GUI coordinates below are in 1024x768 units, scaled by guiScaleRatio
        // and shifted by the letterbox offsets.
        GUI.matrix = Matrix4x4.TRS(new Vector3(horizontalOffset, verticalOffset, 0f), Quaternion.identity, new Vector3(guiScaleRatio, guiScaleRatio, 1f));
        if (!this.quitMessage.enabled)
        {
            if (this.enterNewDriver.enabled)
            {
                // A name that is only a newline is cleared before the field is drawn.
                if (this.nameEntered == "\n")
                {
                    this.nameEntered = string.Empty;
                }
                GUI.SetNextControlName("NamePrompt");
                // The field allows at most 10 characters and is 350 by 80 GUI units at
                // nameEnteredPos.
                this.nameEntered = GUI.TextField(new Rect(this.nameEnteredPos.x, this.nameEnteredPos.y, 350f, 80f), this.nameEntered, 10, this.nameEnteredStyle);
                // Focus is set again on every pass, so typing always goes into the prompt while it
                // is open.
                GUI.FocusControl("NamePrompt");
                // Returning here leaves out the name labels while a new name is being entered.
                return;
            }
            // Name labels are drawn only when no delete confirmation is open.
            if (this.deleteSelected == 0)
            {
                j = 0;
                for (int l = 0; l < 8; l++)
                {
                    Vector2 labelOffset = this.driverNameOffsets[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameOffsets, l)];
                    if (this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, l)] != string.Empty)
                    {
                        // A used slot takes its label position from the same packed order as the
                        // driver objects; an empty slot keeps its own offset and draws an empty
                        // label.
                        labelOffset = this.driverNameOffsets[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameOffsets, j)];
                        j++;
                    }
                    // Slot ids are 1-based, so slot l is the current driver when l + 1 equals
                    // DriverLibrary.DriverID.
                    if (l + 1 != DriverLibrary.DriverID)
                    {
                        this.textStyle.normal.textColor = Color.black;
                        GUI.Label(new Rect(labelOffset.x, labelOffset.y, 212f, 61f), this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, l)], this.textStyle);
                        this.driverNameDisabled[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameDisabled, l)].enabled = false;
                        this.driverNameDisabled[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameDisabled, l)].active = false;
                    }
                    else
                    {
                        Color normal = this.textStyle.normal.textColor;
                        // The driver's own name is drawn at one-third opacity and its disabled
                        // overlay is shown.
                        normal.a = 0.33f;
                        this.textStyle.normal.textColor = normal;
                        GUI.Label(new Rect(labelOffset.x, labelOffset.y, 212f, 61f), this.driverNames[(int)RuntimeServices.NormalizeArrayIndex(this.driverNames, l)], this.textStyle);
                        this.driverNameDisabled[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameDisabled, l)].enabled = true;
                        this.driverNameDisabled[(int)RuntimeServices.NormalizeArrayIndex(this.driverNameDisabled, l)].active = true;
                    }
                    // The colour is reset after every label so the dimmed alpha does not carry
                    // over to the next slot.
                    this.textStyle.normal.textColor = Color.black;
                }
            }
        }
    }

    /// <summary>
    /// Fits the background and every button texture into the largest 4:3 area that fits the screen,
    /// always scaling from the insets cached in Awake.
    /// </summary>
    public void StretchKeepAspect()
    {
        float deviceAspectRatio = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
        float guiAspectRatio = 4f / 3f;
        if (!(deviceAspectRatio < guiAspectRatio))
        {
            // On wide screens the height sets the scale. At 1920x1080, scale is 1.40625 and the
            // left edge of the background moves to (1920 - 1440) / 2 = 240.
            this.scaleFactor = UnityBuiltins.parseFloat(Screen.height) / this.targetResolutionHeight;
            float xPosition = (UnityBuiltins.parseFloat(Screen.width) - this.targetResolutionWidth * this.scaleFactor) / 2f;
            this.background.pixelInset = new Rect(xPosition, this.background.pixelInset.y, this.background.pixelInset.width, this.background.pixelInset.height);
            this.background.pixelInset = new Rect(this.background.pixelInset.x, 0f, this.background.pixelInset.width, this.background.pixelInset.height);
        }
        else
        {
            // On narrower screens the width sets the scale. At 1024x1024, scale is 1 and the
            // background is moved down by (1024 - 768) / 2 = 128.
            this.scaleFactor = UnityBuiltins.parseFloat(Screen.width) / this.targetResolutionWidth;
            this.background.pixelInset = new Rect(0f, this.background.pixelInset.y, this.background.pixelInset.width, this.background.pixelInset.height);
            float yPosition = (UnityBuiltins.parseFloat(Screen.height) - this.targetResolutionHeight * this.scaleFactor) / 2f;
            this.background.pixelInset = new Rect(this.background.pixelInset.x, yPosition, this.background.pixelInset.width, this.background.pixelInset.height);
        }

        for (int i = 0; i < this.buttonTextures.length; i++)
        {
            // Original x is scaled, then shifted by the same side margin as the background. At
            // 1920x1080 an inset x of 100 becomes 140.625 + 240 = 380.625.
            float xposition = this.buttonTexturesOriginalInset[(int)RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].x * this.scaleFactor + (Screen.width - this.targetResolutionWidth * this.scaleFactor) / 2;
            object textureX = this.buttonTextures[i];
            object insetX = RuntimeServices.GetProperty(textureX, "pixelInset");
            RuntimeServices.SetProperty(insetX, "x", xposition);
            // pixelInset is a Rect value, so each changed copy has to be written back to the
            // texture before the next field is read.
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(textureX, "pixelInset", insetX)
            });
            float yPosition = this.buttonTexturesOriginalInset[(int)RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].y * this.scaleFactor + (Screen.height - this.targetResolutionHeight * this.scaleFactor) / 2;
            object textureY = this.buttonTextures[i];
            object insetY = RuntimeServices.GetProperty(textureY, "pixelInset");
            RuntimeServices.SetProperty(insetY, "y", yPosition);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(textureY, "pixelInset", insetY)
            });
            float width = this.buttonTexturesOriginalInset[(int)RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].width * this.scaleFactor;
            object textureWidth = this.buttonTextures[i];
            object insetWidth = RuntimeServices.GetProperty(textureWidth, "pixelInset");
            RuntimeServices.SetProperty(insetWidth, "width", width);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(textureWidth, "pixelInset", insetWidth)
            });
            float height = this.buttonTexturesOriginalInset[(int)RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].height * this.scaleFactor;
            object textureHeight = this.buttonTextures[i];
            object insetHeight = RuntimeServices.GetProperty(textureHeight, "pixelInset");
            RuntimeServices.SetProperty(insetHeight, "height", height);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
            {
                new UnityRuntimeServices.MemberValueTypeChange(textureHeight, "pixelInset", insetHeight)
            });
        }

        Rect backgroundWidth = this.background.pixelInset;
        // Width and height are scaled from the original inset, while x and y were set by the
        // branches above.
        backgroundWidth.width = this.backgroundOriginalInset.width * this.scaleFactor;
        this.background.pixelInset = backgroundWidth;
        Rect backgroundHeight = this.background.pixelInset;
        backgroundHeight.height = this.backgroundOriginalInset.height * this.scaleFactor;
        this.background.pixelInset = backgroundHeight;
    }

    public void Main() { }
}
