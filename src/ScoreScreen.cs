/*
 * Builds the end-of-race results screen: Awake records the race score against the stored bests of
 * the driver and the passenger, decides win or loss from the star count, and shows the next-track,
 * continue or car-unlock controls. It fills the label strings and word columns once, starts the
 * feedback sound coroutine, and leaves drawing to OnGUI. OnGUI and StretchKeepAspect rescale all
 * layout each GUI pass from the 1024x768 design size, using insets and positions captured in
 * Awake, so repeated passes never compound. ButtonClick resets the race tracker and loads the next
 * scene, and the static mute flags set by the coroutine are cleared again in OnDestroy.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScoreScreen : MonoBehaviour
{
    /// <summary>
    /// Full-screen GUITexture; its pixelInset is rewritten to fill the letterboxed 4:3 area on
    /// every layout pass.
    /// </summary>
    private GUITexture background;
    private Rect backgroundOriginalInset;
    /// <summary>
    /// GUITextures under the "Buttons" object, scaled through pixelInset; the objects tagged
    /// "Button" in buttons are instead moved through their transform positions.
    /// </summary>
    private UnityScript.Lang.Array buttonTextures;
    private Rect[] buttonTexturesOriginalInset;
    private UnityScript.Lang.Array buttons;
    private Vector3[] buttonOriginalPosition;
    private float targetResolutionWidth;
    private float targetResolutionHeight;
    /// <summary>
    /// Set by StretchKeepAspect and reused there for all button insets; OnGUI works out the same
    /// ratio separately as guiScaleRatio.
    /// </summary>
    private float scaleFactor;
    public bool win;
    public bool unlockedTrack;
    public AudioClip[] winSound;
    public AudioClip[] loseSound;
    public AudioClip unlockedTrackSound;
    public GUITexture playAgainButton;
    public GUITexture nextTrackButton;
    public GUITexture continueButton;
    public GUIStyle driverScoreStyle;
    public GUIStyle passengerScoreStyle;
    public GUIStyle speedScoreStyle;
    public GUIStyle totalScoreStyle;
    public GUIStyle wordsStyle;
    public GUIStyle trackStyle;
    public Font totalScoreFont;
    public Font wordsFont;
    public Font trackFont;
    public Vector2 speedboostBreakdownOffset;
    public Vector2 speedboostScoreOffset;
    public Vector2 driverPointsOffset;
    public Vector2 driverBreakdownOffset;
    public Vector2 driverPointsTopOffset;
    public Vector2 passengerPointsOffset;
    public Vector2 passengerBreakdownOffset;
    public Vector2 passengerPointsTopOffset;
    public Vector2 totalScoreOffset;
    public Vector2 trackOffset;
    public int[] wordsX;
    public int wordsY;
    public string speedboostBreakdown;
    public string speedBoostsScore;
    public string driverScore;
    public string driverScoreBreakdown;
    public string passengerScore;
    public string passengerScoreBreakdown;
    public string totalScore;
    public Texture2D[] trackPics;
    public GUITexture trackTexture;
    public string trackText;
    public GUITexture[] starsTexture;
    public Texture2D star_on;
    public string[] words;
    public MovieTexture[] carMovies;
    public GUITexture unlockedCarPopup;
    public GUITexture unlockedCarMovie;
    public GUITexture unlockedOkButton;
    public GUITexture quitMessage;

    public ScoreScreen()
    {
        // 1024x768 is the 4:3 design size that every offset, inset and label rectangle on this
        // screen is expressed in.
        targetResolutionWidth = 1024f;
        targetResolutionHeight = 768f;
    }

    public void Awake()
    {
        background = (GUITexture) GameObject.Find("Background").GetComponent(typeof(GUITexture));
        // Captured before StretchKeepAspect first runs, because every later layout pass scales
        // from these originals rather than from the current, already scaled inset.
        backgroundOriginalInset = background.pixelInset;
        buttonTextures = (UnityScript.Lang.Array) GameObject.Find("Buttons").GetComponentsInChildren(typeof(GUITexture));
        buttonTexturesOriginalInset = new Rect[buttonTextures.length];
        int i = 0;
        while (i < buttonTexturesOriginalInset.Length)
        {
            buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)] = (Rect) RuntimeServices.GetProperty(buttonTextures[i], "pixelInset");
            i++;
        }
        buttons = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Button");
        buttonOriginalPosition = new Vector3[buttons.length];
        int index = 0;
        while (index < buttons.length)
        {
            buttonOriginalPosition[RuntimeServices.NormalizeArrayIndex(buttonOriginalPosition, index)] = (Vector3) RuntimeServices.GetProperty(RuntimeServices.GetProperty(buttons[index], "transform"), "position");
            index++;
        }
        totalScoreStyle = new GUIStyle();
        totalScoreStyle.font = totalScoreFont;
        totalScoreStyle.normal.textColor = Color.white;
        totalScoreStyle.alignment = TextAnchor.UpperCenter;
        wordsStyle = new GUIStyle();
        wordsStyle.font = wordsFont;
        wordsStyle.normal.textColor = Color.black;
        wordsStyle.alignment = TextAnchor.UpperLeft;
        trackStyle = new GUIStyle();
        trackStyle.font = trackFont;
        trackStyle.normal.textColor = Color.black;
        trackStyle.alignment = TextAnchor.UpperCenter;
        // The stored best is read before any save, so driverBest is still the previous best when
        // the car unlock test runs below.
        int driverBest = Global.DriverInfo.GetScore(DriverLibrary.DriverID, GameState.bucket, GameState.track);
        if (PhonicsTracker.score > driverBest)
        {
            Global.DriverInfo.SaveScoreDriver(PhonicsTracker.score);
        }
        // The race score is added to the running totals whether or not it beat the best.
        Global.DriverInfo.AddToTotalScoreDriver(PhonicsTracker.score);
        int passengerBest = Global.DriverInfo.GetScore(DriverLibrary.PassengerID, GameState.bucket, GameState.track);
        if (PhonicsTracker.score > passengerBest)
        {
            Global.DriverInfo.SaveScorePassenger(PhonicsTracker.score);
        }
        Global.DriverInfo.AddToTotalScorePassenger(PhonicsTracker.score);
        int stars = Global.DriverInfo.GetStars(PhonicsTracker.score);
        // Three or more stars counts as a win; track 8 is treated as the last track, so a win
        // there shows the continue button instead of the next-track button.
        if (stars >= 3)
        {
            win = true;
            if (GameState.track < 8)
            {
                nextTrackButton.enabled = true;
            }
            else
            {
                continueButton.enabled = true;
            }
            if (GameState.track < 8)
            {
                // The next track counts as newly unlocked when the driver's stored score for it
                // has fewer than 3 stars, which is also true for a track never played.
                int nextTrackScore = Global.DriverInfo.GetScore(DriverLibrary.DriverID, GameState.bucket, GameState.track + 1);
                if (Global.DriverInfo.GetStars(nextTrackScore) < 3)
                {
                    unlockedTrack = true;
                }
            }
        }
        // Both bests were read before saving. The car is offered only if one of the
        // pair had not already reached 3 stars on this track, so a replay of a finished final
        // track shows no popup.
        if ((Global.DriverInfo.GetStars(driverBest) < 3) || (Global.DriverInfo.GetStars(passengerBest) < 3))
        {
            if ((stars >= 3) && (GameState.track == 8))
            {
                // Buckets are numbered from 1, so bucket 1 selects carMovies[0]; the movie is
                // started before the popup is shown.
                unlockedCarMovie.texture = carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, checked(GameState.bucket - 1))];
                ((MovieTexture) RuntimeServices.Coerce(unlockedCarMovie.texture, typeof(MovieTexture))).Play();
                unlockedCarPopup.enabled = true;
                unlockedCarMovie.enabled = true;
                unlockedOkButton.enabled = true;
            }
        }
        // Tracks are numbered from 1, so track 3 shows trackPics[2].
        trackTexture.texture = trackPics[RuntimeServices.NormalizeArrayIndex(trackPics, checked(GameState.track - 1))];
        var star = 0;
        // Lights the first `stars` star textures of at most five and stops at the first unlit one,
        // so stars beyond the count keep the texture they have in the scene.
        while (star < 5)
        {
            if (star < stars)
            {
                starsTexture[RuntimeServices.NormalizeArrayIndex(starsTexture, star)].texture = star_on;
            }
            else
            {
                break;
            }
            star++;
        }
        // For track 3 this gives "Track 3 of 8" followed by the championship name on a second
        // line.
        trackText = ((("Track " + GameState.track) + " of 8\n") + GameState.championshipName);
        // Four boosts give "4 x 250" here and 1,000 (formatted by AddComma) as the boost score.
        speedboostBreakdown = (PhonicsTracker.speedBoostsUsed + " x 250");
        speedBoostsScore = Global.DriverInfo.AddComma(PhonicsTracker.speedBoostsUsed * 250);
        driverScore = Global.DriverInfo.AddComma(PhonicsTracker.driverScore);
        // Integer division: a driver score of 1250 shows "12 x 100".
        driverScoreBreakdown = (((PhonicsTracker.driverScore / 100)).ToString() + " x 100");
        passengerScore = Global.DriverInfo.AddComma(PhonicsTracker.passengerScore);
        passengerScoreBreakdown = (((PhonicsTracker.passengerScore / 50)).ToString() + " x 50");
        totalScore = Global.DriverInfo.AddComma(PhonicsTracker.score);
        // Holds the words already written so each word is listed once; it is cleared before the
        // unscrambled list, so a word in both lists appears in both groups.
        UnityScript.Lang.Array shownWords = new UnityScript.Lang.Array();
        int column = 0;
        int wordsInColumn = 0;
        // Correct words fill columns upward from 0, five to a column: seven distinct words put
        // five in words[0] and two in words[1].
        foreach (object word in PhonicsTracker.correctWordsCollected)
        {
            if (!Contains(shownWords, (string)RuntimeServices.Coerce(word, typeof(string))))
            {
                shownWords.Add(word);
                // Each word and a newline are appended to whatever text the column already holds,
                // so the column entries start from their inspector values.
                words[RuntimeServices.NormalizeArrayIndex(words, column)] = (string) RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", words[RuntimeServices.NormalizeArrayIndex(words, column)], RuntimeServices.InvokeBinaryOperator("op_Addition", word, "\n")), typeof(string));
                wordsInColumn++;
                if (wordsInColumn == 5)
                {
                    column++;
                    wordsInColumn = 0;
                }
            }
        }
        shownWords = new UnityScript.Lang.Array();
        // Unscrambled words start their own group of columns at index 4.
        column = 4;
        wordsInColumn = 0;
        foreach (object word in PhonicsTracker.wordsUnscrambled)
        {
            if (!Contains(shownWords, (string) RuntimeServices.Coerce(word, typeof(string))))
            {
                shownWords.Add(word);
                words[RuntimeServices.NormalizeArrayIndex(words, column)] = (string) RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", words[RuntimeServices.NormalizeArrayIndex(words, column)], RuntimeServices.InvokeBinaryOperator("op_Addition", word, "\n")), typeof(string));
                wordsInColumn++;
                if (wordsInColumn == 5)
                {
                    column++;
                    wordsInColumn = 0;
                }
            }
        }
        // Sounds start before layout. GUI calls are only allowed inside a GUI event, so outside one
        // the labels wait for the first OnGUI pass.
        StartCoroutine_Auto(FeedbackSounds());
        // Lays out the background and button textures right away so the first frame is already
        // scaled.
        StretchKeepAspect();
        if (Event.current != null) OnGUI();
    }

    /// <summary>
    /// Plays a win or lose clip picked from the first three entries of its array (Random.Range with
    /// int bounds excludes 3), and keeps the button sounds muted until it and any unlock jingle
    /// have had time to play.
    /// </summary>
    public IEnumerator FeedbackSounds()
    {
        if (win)
        {
            AudioClip clip = winSound[UnityEngine.Random.Range(0, 3)];
            AudioSource.PlayClipAtPoint(clip, new Vector3(0f, 0f, 0f));
            // The button click sounds are muted until the feedback clip, plus the unlock jingle if
            // there is one, has finished, or until the screen unloads (OnDestroy), so they never
            // overlap it.
            Button.mute = true;
            NextTrackButton.mute = true;
            // WaitForSeconds uses the clip length, so control returns when the clip would have
            // finished playing.
            yield return new WaitForSeconds(clip.length);
            if (unlockedTrack)
            {
                AudioSource.PlayClipAtPoint(unlockedTrackSound, new Vector3(0f, 0f, 0f));
                yield return new WaitForSeconds(unlockedTrackSound.length);
            }
            Button.mute = false;
            NextTrackButton.mute = false;
        }
        else
        {
            // On a loss the buttons are muted before the clip starts; the win branch mutes just
            // after starting its clip, within the same frame.
            Button.mute = true;
            NextTrackButton.mute = true;
            AudioClip clip = loseSound[UnityEngine.Random.Range(0, 3)];
            AudioSource.PlayClipAtPoint(clip, new Vector3(0f, 0f, 0f));
            yield return new WaitForSeconds(clip.length);
            Button.mute = false;
            NextTrackButton.mute = false;
        }
    }

    public void OnDestroy()
    {
        // The mute flags are static and outlive this scene, so leaving before the coroutine ends
        // would otherwise keep the button sounds muted on the next screen.
        Button.mute = false;
        NextTrackButton.mute = false;
    }

    /// <summary>
    /// Linear search with the Boo runtime equality operator, so a string element matches an equal
    /// string and not only the same instance.
    /// </summary>
    public bool Contains(UnityScript.Lang.Array words, string word)
    {
        foreach (var entry in words)
        {
            if (RuntimeServices.EqualityOperator(word, entry))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles the screen's button names; a name matching none of the branches only hides nothing
    /// and resets the tracker.
    /// </summary>
    public void ButtonClick(string name){
        if (name == "Ok")
        {
            unlockedCarPopup.enabled = false;
            unlockedCarMovie.enabled = false;
            unlockedOkButton.enabled = false;
        }
        // Runs for every name, including "Ok", before any scene is loaded, so the next scene
        // starts from a reset race.
        PhonicsTracker.ResetForNewRace();
        if (name == "MainMenu")
        {
            Application.LoadLevel("welcome");
            Global.SoundLib.StartMenuBG();
        }
        else if (name == "PlayAgain")
        {
            // Scene names are "level" plus the track number, e.g. "level3".
            Application.LoadLevel("level" + GameState.track);
        }
        else if (name == "NextTrack")
        {
            // The track is advanced before loading; the checked addition throws on overflow rather
            // than wrapping.
            GameState.track = checked(GameState.track + 1);
            Application.LoadLevel("level" + GameState.track);
        }
        else if (name == "Continue")
        {
            Application.LoadLevel("choose_challenge");
            Global.SoundLib.StartMenuBG();
        }
    }

    public void OnGUI()
    {
        // Re-run on every GUI event so the background and button textures follow a resized window.
        StretchKeepAspect();
        float deviceAspectRatio = (float) Screen.width / (float) Screen.height;
        float guiScaleRatio = 0f;
        float horizontalOffset = 0f;
        float verticalOffset = 0f;
        // Wide screens scale by height and centre horizontally: at 1920x1080 the ratio is 1080/768
        // = 1.40625 and the side bars are (1920 - 1440)/2 = 240 pixels.
        if (!(deviceAspectRatio < 4f / 3f))
        {
            guiScaleRatio = Screen.height / targetResolutionHeight;
            horizontalOffset = (Screen.width - (targetResolutionWidth * guiScaleRatio)) / 2f;
            verticalOffset = 0f;
        }
        else if (deviceAspectRatio < 4f / 3f)
        {
            // Narrow screens scale by width and centre vertically: at 800x800 the ratio is
            // 800/1024 = 0.78125 and the top bar is (800 - 600)/2 = 100 pixels.
            guiScaleRatio = Screen.width / targetResolutionWidth;
            horizontalOffset = 0f;
            verticalOffset = (Screen.height - (targetResolutionHeight * guiScaleRatio)) / 2f;
        }
        int index = 0;
        while (index < buttons.length)
        {
            Transform buttonTransform = ((GameObject) buttons[index]).transform;
            Vector3 position = buttonTransform.position;
            // Transform positions of GUI elements are in screen fractions; at 1920x1080 x is
            // multiplied by 1440/1920 = 0.75, so an original 0.5 becomes 0.375, while y is
            // multiplied by 1080/1080 = 1.
            position.x = buttonOriginalPosition[index].x * targetResolutionWidth * guiScaleRatio / Screen.width;
            // Position is a struct copy, so each change is written back to the transform before
            // the next axis is edited.
            buttonTransform.position = position;
            position = buttonTransform.position;
            position.y = buttonOriginalPosition[index].y * targetResolutionHeight * guiScaleRatio / Screen.height;
            buttonTransform.position = position;
            index++;
        }
        // From here labels are given in 1024x768 design coordinates; the matrix scales them by the
        // ratio and shifts them by the letterbox offset.
        GUI.matrix = Matrix4x4.TRS(new Vector3(horizontalOffset, verticalOffset, 0f), Quaternion.identity, new Vector3(guiScaleRatio, guiScaleRatio, 1f));
        // The score labels are hidden while the car popup or the quit message is shown, so they
        // don't draw over it.
        if (!unlockedCarPopup.enabled && !quitMessage.enabled)
        {
            Rect position = new Rect(speedboostBreakdownOffset.x, speedboostBreakdownOffset.y, 100f, 50f);
            GUI.Label(position, speedboostBreakdown, speedScoreStyle);
            position = new Rect(speedboostScoreOffset.x, speedboostScoreOffset.y, 100f, 50f);
            GUI.Label(position, speedBoostsScore, speedScoreStyle);
            position = new Rect(driverPointsOffset.x, driverPointsOffset.y, 100f, 50f);
            GUI.Label(position, driverScore, driverScoreStyle);
            // The driver score is drawn twice, at driverPointsOffset and at driverPointsTopOffset;
            // the passenger score likewise.
            position = new Rect(driverPointsTopOffset.x, driverPointsTopOffset.y, 100f, 50f);
            GUI.Label(position, driverScore, driverScoreStyle);
            position = new Rect(driverBreakdownOffset.x, driverBreakdownOffset.y, 100f, 50f);
            GUI.Label(position, driverScoreBreakdown, driverScoreStyle);
            position = new Rect(passengerPointsOffset.x, passengerPointsOffset.y, 100f, 50f);
            GUI.Label(position, passengerScore, passengerScoreStyle);
            position = new Rect(passengerPointsTopOffset.x, passengerPointsTopOffset.y, 100f, 50f);
            GUI.Label(position, passengerScore, passengerScoreStyle);
            position = new Rect(passengerBreakdownOffset.x, passengerBreakdownOffset.y, 100f, 50f);
            GUI.Label(position, passengerScoreBreakdown, passengerScoreStyle);
            position = new Rect(totalScoreOffset.x, totalScoreOffset.y, 100f, 50f);
            GUI.Label(position, totalScore, totalScoreStyle);
            position = new Rect(trackOffset.x, trackOffset.y, 200f, 80f);
            GUI.Label(position, trackText, trackStyle);
            index = 0;
            // Always draws eight word columns, so words and wordsX each need at least eight
            // entries.
            while (index < 8)
            {
                position = new Rect(wordsX[index], wordsY, 200f, 100f);
                GUI.Label(position, words[index], wordsStyle);
                index++;
            }
        }
    }

    public void StretchKeepAspect()
    {
        float deviceAspectRatio = (float) Screen.width / (float) Screen.height;
        float guiAspectRatio = 4f / 3f;
        Rect rect;
        // Same split as OnGUI: an exact 4:3 screen takes this branch with a zero offset.
        if (!(deviceAspectRatio < guiAspectRatio))
        {
            scaleFactor = (float) Screen.height / targetResolutionHeight;
            float xPosition = (Screen.width - (targetResolutionWidth * scaleFactor)) / 2f;
            // pixelInset returns a copy of the Rect, so each edited field is assigned back to take
            // effect.
            rect = background.pixelInset;
            rect.x = xPosition;
            background.pixelInset = rect;
            rect = background.pixelInset;
            rect.y = 0f;
            background.pixelInset = rect;
        }
        else
        {
            scaleFactor = (float) Screen.width / targetResolutionWidth;
            rect = background.pixelInset;
            rect.x = 0f;
            background.pixelInset = rect;
            float yPosition = (Screen.height - (targetResolutionHeight * scaleFactor)) / 2f;
            rect = background.pixelInset;
            rect.y = yPosition;
            background.pixelInset = rect;
        }
        for (int index = 0; index < buttonTextures.length; index++)
        {
            // Scales the original inset and adds the letterbox offset: at 1920x1080 an original x
            // of 100 becomes 100 * 1.40625 + 240 = 380.625.
            float xposition = (buttonTexturesOriginalInset[index].x * scaleFactor) + (Screen.width - (targetResolutionWidth * scaleFactor)) / 2;
            object xTexture = buttonTextures[index];
            object xInset = RuntimeServices.GetProperty(xTexture, "pixelInset");
            // The property is set on a boxed copy of the Rect; PropagateValueTypeChanges then
            // writes that copy back into the texture's pixelInset, without which the change would
            // be lost.
            RuntimeServices.SetProperty(xInset, "x", xposition);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(xTexture, "pixelInset", xInset) });
            float yPosition = (buttonTexturesOriginalInset[index].y * scaleFactor) + (Screen.height - (targetResolutionHeight * scaleFactor)) / 2;
            object yTexture = buttonTextures[index];
            object yInset = RuntimeServices.GetProperty(yTexture, "pixelInset");
            RuntimeServices.SetProperty(yInset, "y", yPosition);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(yTexture, "pixelInset", yInset) });
            // Width and height are only scaled, never offset, so a button keeps its design
            // proportions.
            float width = buttonTexturesOriginalInset[index].width * scaleFactor;
            object widthTexture = buttonTextures[index];
            object widthInset = RuntimeServices.GetProperty(widthTexture, "pixelInset");
            RuntimeServices.SetProperty(widthInset, "width", width);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(widthTexture, "pixelInset", widthInset) });
            float height = buttonTexturesOriginalInset[index].height * scaleFactor;
            object heightTexture = buttonTextures[index];
            object heightInset = RuntimeServices.GetProperty(heightTexture, "pixelInset");
            RuntimeServices.SetProperty(heightInset, "height", height);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(heightTexture, "pixelInset", heightInset) });
        }
        rect = background.pixelInset;
        // Size is scaled from the original inset last, after the position was set in the branch
        // above.
        rect.width = backgroundOriginalInset.width * scaleFactor;
        background.pixelInset = rect;
        rect = background.pixelInset;
        rect.height = backgroundOriginalInset.height * scaleFactor;
        background.pixelInset = rect;
    }
}
