/*
 * Runs the driver-selection screen. Awake reads up to eight saved driver names from
 * Global.DriverInfo, hides the empty slots, records the layout's original insets and positions,
 * and clears the current selection in DriverLibrary. Button actions arrive at ButtonClick as
 * strings; they open and close the new-driver and delete popups, add or delete drivers, set the
 * selection and load other scenes. OnGUI runs on each GUI event: it rescales the layout through
 * StretchKeepAspect, moves the used driver rows up so they sit together, and draws either the name
 * prompt or the name labels. Slot numbers are 1-based in ButtonClick and DriverLibrary, while the
 * arrays are 0-based.
 */
using UnityScript.Lang;

[System.Serializable]
public class SelectTeamScreen : UnityEngine.MonoBehaviour
{
public UnityEngine.GUITexture quitMessage;
public UnityEngine.AudioClip addDriverSound;
private UnityEngine.GUITexture background;
/// <summary>
/// These originals are captured once in Awake, before any rescaling. Every later rescale starts
/// from them, so repeated calls never compound the scaling.
/// </summary>
private UnityEngine.Rect backgroundOriginalInset;
private UnityScript.Lang.Array buttonTextures;
private UnityEngine.Rect[] buttonTexturesOriginalInset;
private UnityScript.Lang.Array buttons;
private UnityEngine.Vector3[] buttonOriginalPosition;
/// <summary>
/// The layout is designed at 1024x768, a 4:3 aspect ratio.
/// </summary>
private float targetResolutionWidth = 1024f;
private float targetResolutionHeight = 768f;
private float scaleFactor;
private UnityEngine.GUIStyle textStyle;
public UnityEngine.Font textFont;
public UnityEngine.GameObject[] drivers;
public UnityEngine.Vector2[] driverNameOffsets;
public string[] driverNames;
public UnityEngine.GUITexture[] driverNameSelected;
public UnityEngine.GUITexture continueInactive;
public UnityEngine.GUITexture enterNewDriver;
public UnityEngine.GUITexture newDriverInactive;
public UnityEngine.GUITexture okButton;
public UnityEngine.GUITexture popUpQuitButton;
public UnityEngine.GUITexture deleteWarning;
public UnityEngine.GUITexture yesButton;
public UnityEngine.GUITexture noButton;
/// <summary>
/// Holds the 1-based slot waiting for delete confirmation. A value of 0 means no delete popup is
/// open, which is also what lets OnGUI draw the labels.
/// </summary>
public int deleteSelected;
public string nameEntered;
public UnityEngine.Vector2 nameEnteredPos;
private UnityEngine.GUIStyle nameEnteredStyle;
public UnityEngine.Font nameEnteredFont;
public UnityEngine.Vector2 instructionPos;
public UnityEngine.GUIStyle instructionStyle;
/// <summary>
/// Holds row positions taken from the drivers' starting transforms. OnGUI hands these rows out in
/// order to used slots only.
/// </summary>
private UnityEngine.Vector2[] buttonPos;
public float buttonLead = 0.08f;
public void Awake()
{
background = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("Background").GetComponent(typeof(UnityEngine.GUITexture));
backgroundOriginalInset = background.pixelInset;
buttonTextures = new UnityScript.Lang.Array(UnityEngine.GameObject.Find("Buttons").GetComponentsInChildren(typeof(UnityEngine.GUITexture)));
buttonTexturesOriginalInset = new UnityEngine.Rect[buttonTextures.length];
for (int index = 0; index < buttonTexturesOriginalInset.Length; index++)
{
buttonTexturesOriginalInset[index] = ((UnityEngine.GUITexture)buttonTextures[index]).pixelInset;
}
buttons = new UnityScript.Lang.Array(UnityEngine.GameObject.FindGameObjectsWithTag("Button"));
buttonOriginalPosition = new UnityEngine.Vector3[buttons.length];
for (int index = 0; index < buttons.length; index++)
{
buttonOriginalPosition[index] = ((UnityEngine.GameObject)buttons[index]).transform.position;
}
textStyle = new UnityEngine.GUIStyle();
textStyle.font = textFont;
textStyle.normal.textColor = UnityEngine.Color.black;
textStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;
nameEnteredStyle = new UnityEngine.GUIStyle();
nameEnteredStyle.font = nameEnteredFont;
nameEnteredStyle.normal.textColor = UnityEngine.Color.black;
nameEnteredStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;
bool allSlotsUsed = true;
// Slot n is stored at index n-1, so drivers and driverNames need at least eight entries.
for (int slot = 1; slot <= 8; slot++)
{
string driverName = Global.DriverInfo.GetName(slot);
if (driverName == string.Empty)
{
drivers[slot - 1].SetActiveRecursively(false);
allSlotsUsed = false;
}
driverNames[slot - 1] = driverName;
}
// When every slot is used, the new-driver button shows its inactive texture.
if (allSlotsUsed)
{
newDriverInactive.enabled = true;
}
buttonPos = new UnityEngine.Vector2[drivers.Length];
for (int index = 0; index < drivers.Length; index++)
{
UnityEngine.Vector3 driverPosition = drivers[index].transform.position;
buttonPos[index] = new UnityEngine.Vector2(driverPosition.x, driverPosition.y);
}
deleteSelected = 0;
DriverLibrary.DriverID = 0;
DriverLibrary.DriverName = string.Empty;
StretchKeepAspect();
// OnGUI reads Event.current as its first step, so it is only called here when a GUI event is
// current.
if (UnityEngine.Event.current != null) OnGUI();
}
/// <summary>
/// Besides the fixed names, the action can take the form "Prefix_n". For example, "Delete_3" splits
/// into ["Delete","3"], which gives driverIndex 3 and array index 2.
/// </summary>
public void ButtonClick(System.String name)
{
if (name == "Back")
{
UnityEngine.Application.LoadLevel("main_menu");
}
else if (name == "Continue")
{
UnityEngine.Application.LoadLevel("select_passenger");
}
else if (name == "NewDriver")
{
enterNewDriver.enabled = true;
okButton.enabled = true;
popUpQuitButton.enabled = true;
UnityEngine.AudioSource.PlayClipAtPoint(addDriverSound, new UnityEngine.Vector3(0f, 0f, 0f));
}
else if (name == "Ok")
{
// A name without a letter (or an empty one) is ignored and leaves the prompt open.
if (Global.DriverInfo.CheckName(nameEntered))
{
okButton.enabled = false;
popUpQuitButton.enabled = false;
// Only when the name prompt is open does Ok fill the first empty slot. It then selects the new
// driver through the DriverName_ branch, which updates DriverLibrary and the highlight.
if (enterNewDriver.enabled)
{
enterNewDriver.enabled = false;
int slot = 0;
for (; slot < 8; slot++)
{
if (driverNames[slot] == string.Empty)
{
break;
}
}
driverNames[slot] = nameEntered;
Global.DriverInfo.AddNewDriver(nameEntered, slot + 1);
drivers[slot].SetActiveRecursively(true);
ButtonClick("DriverName_" + (slot + 1).ToString());
// The search resumes at the slot just filled, which is no longer empty, so it moves on to the next
// free slot. Ending at 8 means all slots are now full.
for (; slot < 8; slot++)
{
if (driverNames[slot] == string.Empty)
{
break;
}
}
if (slot == 8)
{
newDriverInactive.enabled = true;
}
}
// Once a name is accepted, the scene changes with the new driver already selected.
nameEntered = string.Empty;
UnityEngine.Application.LoadLevel("select_passenger");
}
}
else if (name == "Yes")
{
// deleteSelected is 1-based, the same numbering that AddNewDriver receives.
Global.DriverInfo.DeleteDriver(deleteSelected);
deleteWarning.enabled = false;
yesButton.enabled = false;
noButton.enabled = false;
drivers[deleteSelected - 1].SetActiveRecursively(false);
driverNames[deleteSelected - 1] = string.Empty;
// Deleting the selected driver also clears the selection.
if (DriverLibrary.DriverID == deleteSelected)
{
driverNameSelected[deleteSelected - 1].enabled = false;
DriverLibrary.DriverID = 0;
DriverLibrary.DriverName = string.Empty;
}
deleteSelected = 0;
// A slot is free again, so the new-driver button goes back to its active look.
newDriverInactive.enabled = false;
popUpQuitButton.enabled = false;
continueInactive.enabled = true;
}
else if (name == "No")
{
deleteWarning.enabled = false;
yesButton.enabled = false;
noButton.enabled = false;
popUpQuitButton.enabled = false;
deleteSelected = 0;
}
else if (name == "PopUpQuit")
{
enterNewDriver.enabled = false;
okButton.enabled = false;
popUpQuitButton.enabled = false;
deleteSelected = 0;
nameEntered = string.Empty;
}
else
{
string[] parts = name.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
int driverIndex = int.Parse(parts[1]);
if (parts[0] == "DriverName")
{
continueInactive.enabled = false;
// A DriverID of 0 means nothing is selected. Otherwise the old highlight is switched off before
// the new one is shown.
if (DriverLibrary.DriverID != 0)
{
driverNameSelected[DriverLibrary.DriverID - 1].enabled = false;
}
DriverLibrary.DriverID = driverIndex;
DriverLibrary.DriverName = driverNames[driverIndex - 1];
driverNameSelected[driverIndex - 1].enabled = true;
}
else if (parts[0] == "Delete")
{
deleteSelected = driverIndex;
deleteWarning.enabled = true;
yesButton.enabled = true;
noButton.enabled = true;
}
}
}
/// <summary>
/// Returns true only when all eight names are empty.
/// </summary>
public System.Boolean DriversEmpty()
{
for (int index = 0; index < 8; index++)
{
if (driverNames[index] != string.Empty)
{
return false;
}
}
return true;
}
public void OnGUI()
{
// Pressing Return while the name prompt is open acts like the Ok button.
if (UnityEngine.Event.current.Equals(UnityEngine.Event.KeyboardEvent("return")) && enterNewDriver.enabled)
{
ButtonClick("Ok");
}
UnityEngine.GUI.skin.settings.cursorColor = UnityEngine.Color.black;
StretchKeepAspect();
float deviceAspectRatio = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
float guiScaleRatio = 0f;
float horizontalOffset = 0f;
float verticalOffset = 0f;
// At 4:3 or wider the 1024x768 layout is fitted to the screen height and centred horizontally. At
// 1920x1080 the scale is 1080/768 = 1.40625, the layout is 1440 px wide and horizontalOffset is
// (1920-1440)/2 = 240.
if (!(deviceAspectRatio < 4f / 3f))
{
guiScaleRatio = UnityEngine.Screen.height / targetResolutionHeight;
horizontalOffset = (UnityEngine.Screen.width - targetResolutionWidth * guiScaleRatio) / 2f;
verticalOffset = 0f;
}
else
{
// Narrower than 4:3, the layout is fitted to the width and centred vertically. At 1024x1024 the
// scale is 1 and verticalOffset is (1024-768)/2 = 128.
guiScaleRatio = UnityEngine.Screen.width / targetResolutionWidth;
horizontalOffset = 0f;
verticalOffset = (UnityEngine.Screen.height - targetResolutionHeight * guiScaleRatio) / 2f;
}
for (int index = 0; index < buttons.length; index++)
{
UnityEngine.Transform buttonTransform = ((UnityEngine.GameObject)buttons[index]).transform;
UnityEngine.Vector3 position = buttonTransform.position;
// Button positions are multiplied by 1024*scale/width and 768*scale/height. At 1920x1080 these
// come to 0.75 and 1, so an x of 0.5 becomes 0.375 and y is unchanged.
position.x = buttonOriginalPosition[index].x * targetResolutionWidth * guiScaleRatio / UnityEngine.Screen.width;
buttonTransform.position = position;
position = buttonTransform.position;
position.y = buttonOriginalPosition[index].y * targetResolutionHeight * guiScaleRatio / UnityEngine.Screen.height;
buttonTransform.position = position;
}
int shownIndex = 0;
// Used slots take rows in order, so gaps close up. If only slots 1 and 3 hold names, slot 3 is
// placed on the second row.
for (int slot = 0; slot < 8; slot++)
{
if (driverNames[slot] != string.Empty)
{
UnityEngine.Transform driverTransform = drivers[slot].transform;
UnityEngine.Vector3 position = driverTransform.position;
position.x = buttonPos[shownIndex].x * targetResolutionWidth * guiScaleRatio / UnityEngine.Screen.width;
driverTransform.position = position;
position = driverTransform.position;
// Rows sit lower by buttonLead in screen fractions. The labels below use the same lead multiplied
// by 768, which keeps text aligned with its row.
position.y = buttonPos[shownIndex].y * targetResolutionHeight * guiScaleRatio / UnityEngine.Screen.height - buttonLead;
driverTransform.position = position;
shownIndex++;
}
}
// From this point on, GUI calls use 1024x768 coordinates, scaled by guiScaleRatio and shifted by
// the centring offsets.
UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(horizontalOffset, verticalOffset, 0f), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(guiScaleRatio, guiScaleRatio, 1f));
// While quitMessage is visible, neither the prompt nor the labels are drawn.
if (!quitMessage.enabled)
{
if (enterNewDriver.enabled)
{
// A field holding only a newline is cleared before it is shown again.
if (nameEntered == "\n")
{
nameEntered = string.Empty;
}
UnityEngine.GUI.SetNextControlName("NamePrompt");
// The field accepts at most 10 characters. Focusing it on every event keeps keyboard input going
// to the prompt.
nameEntered = UnityEngine.GUI.TextField(new UnityEngine.Rect(nameEnteredPos.x, nameEnteredPos.y, 350f, 80f), nameEntered, 10, nameEnteredStyle);
UnityEngine.GUI.FocusControl("NamePrompt");
}
else if (deleteSelected == 0)
{
shownIndex = 0;
for (int slot = 0; slot < 8; slot++)
{
// An empty slot draws an empty string at its own offset. The k-th used slot takes row k's offset
// plus the lead, 0.08*768 = 61.44 px, so labels follow the rows that were moved up.
UnityEngine.Vector2 labelOffset = driverNameOffsets[slot];
if (driverNames[slot] != string.Empty)
{
labelOffset = driverNameOffsets[shownIndex];
labelOffset.y = labelOffset.y + buttonLead * targetResolutionHeight;
shownIndex++;
}
UnityEngine.GUI.Label(new UnityEngine.Rect(labelOffset.x, labelOffset.y, 212f, 61f), driverNames[slot], textStyle);
}
}
}
}
/// <summary>
/// Scales the background and the button textures by the same fit-to-screen rule as OnGUI. Scaling
/// starts from the insets recorded in Awake, and the result is centred in the unused margin.
/// </summary>
public void StretchKeepAspect()
{
float deviceAspectRatio = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
float guiAspectRatio = 4f / 3f;
UnityEngine.Rect inset;
if (!(deviceAspectRatio < guiAspectRatio))
{
scaleFactor = UnityEngine.Screen.height / targetResolutionHeight;
float xPosition = (UnityEngine.Screen.width - targetResolutionWidth * scaleFactor) / 2f;
inset = background.pixelInset;
inset.x = xPosition;
background.pixelInset = inset;
inset = background.pixelInset;
inset.y = 0f;
background.pixelInset = inset;
}
else
{
scaleFactor = UnityEngine.Screen.width / targetResolutionWidth;
inset = background.pixelInset;
inset.x = 0f;
background.pixelInset = inset;
float yPosition = (UnityEngine.Screen.height - targetResolutionHeight * scaleFactor) / 2f;
inset = background.pixelInset;
inset.y = yPosition;
background.pixelInset = inset;
}
for (int index = 0; index < buttonTextures.length; index++)
{
UnityEngine.GUITexture texture = (UnityEngine.GUITexture)buttonTextures[index];
UnityEngine.Rect original = buttonTexturesOriginalInset[index];
UnityEngine.Rect buttonInset = texture.pixelInset;
// The margin terms work for both branches, since one of them is always 0. At 1024x1024 the scale
// is 1, so an original y of 100 becomes 100 + 128 = 228.
buttonInset.x = original.x * scaleFactor + (UnityEngine.Screen.width - targetResolutionWidth * scaleFactor) / 2;
buttonInset.y = original.y * scaleFactor + (UnityEngine.Screen.height - targetResolutionHeight * scaleFactor) / 2;
buttonInset.width = original.width * scaleFactor;
buttonInset.height = original.height * scaleFactor;
texture.pixelInset = buttonInset;
}
// The background's size is scaled here, while its position was set above; width and height come
// from the original inset.
inset = background.pixelInset;
inset.width = backgroundOriginalInset.width * scaleFactor;
background.pixelInset = inset;
inset = background.pixelInset;
inset.height = backgroundOriginalInset.height * scaleFactor;
background.pixelInset = inset;
}
}
