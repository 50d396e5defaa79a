/// <summary>
/// Two menu screens built for a 1024x768 design are fitted to any screen while keeping the 4:3
/// shape, with bars on the sides or at the top and bottom. Awake records the background and button
/// GUITextures as they were designed. StretchKeepAspect then rescales those originals on every GUI
/// pass, and OnGUI sets GUI.matrix to the same scale and offset before it draws labels in design
/// units. DriverStatsScreen fills its title, scores, stars and car icons from Global.DriverInfo.
/// MainMenuScreen turns button names into scene loads, with an asynchronous load behind a looping
/// movie for "level0".
/// </summary>
[System.Serializable]
public class DriverStatsScreen : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// While this texture is enabled, OnGUI skips all three labels.
    /// </summary>
    public UnityEngine.GUITexture quitMessage;
    private UnityEngine.GUITexture background;
    /// <summary>
    /// Captured once in Awake, so every rescale starts from the designed size and never compounds
    /// earlier scaling.
    /// </summary>
    private UnityEngine.Rect backgroundOriginalInset;
    private UnityScript.Lang.Array buttonTextures;
    /// <summary>
    /// Kept in step with buttonTextures by index: entry n holds the designed inset of texture n.
    /// </summary>
    private UnityEngine.Rect[] buttonTexturesOriginalInset;
    private UnityScript.Lang.Array buttons;
    private UnityEngine.Vector3[] buttonOriginalPosition;
    private float targetResolutionWidth;
    private float targetResolutionHeight;
    /// <summary>
    /// Written only by StretchKeepAspect and read right after within it; OnGUI works out its own
    /// ratio.
    /// </summary>
    private float scaleFactor;
    public UnityEngine.GUIStyle titleStyle;
    public UnityEngine.GUIStyle scoreStyle;
    public UnityEngine.Font TitleFont;
    public UnityEngine.Font ScoreFont;
    public string title;
    public string totalScore;
    public string bestScore;
    public UnityEngine.Vector2 titleOffset;
    public UnityEngine.Vector2 totalScoreOffset;
    public UnityEngine.Vector2 bestScoreOffset;
    public UnityEngine.GUITexture[] stars;
    public UnityEngine.Texture2D star_on;
    public UnityEngine.GUITexture[] cars;

    /// <summary>
    /// Sets the 1024x768 design resolution that all offsets and insets are expressed in.
    /// </summary>
    public DriverStatsScreen()
    {
        this.targetResolutionWidth = 1024f;
        this.targetResolutionHeight = 768f;
    }

    public void Awake()
    {
        this.background = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("Background").GetComponent(typeof(UnityEngine.GUITexture));
        this.backgroundOriginalInset = this.background.pixelInset;
        // Needs an object named "Buttons" in the scene; GetComponentsInChildren also returns a
        // GUITexture on that object itself.
        this.buttonTextures = (UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.Find("Buttons").GetComponentsInChildren(typeof(UnityEngine.GUITexture));
        this.buttonTexturesOriginalInset = new UnityEngine.Rect[this.buttonTextures.length];
        int index = 0;
        for (; index < this.buttonTexturesOriginalInset.Length; index++)
        {
            this.buttonTexturesOriginalInset[index] = ((UnityEngine.GUITexture)this.buttonTextures[index]).pixelInset;
        }
        // Only active objects with the "Button" tag are found; their positions are stored in the
        // same order.
        this.buttons = (UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.FindGameObjectsWithTag("Button");
        this.buttonOriginalPosition = new UnityEngine.Vector3[this.buttons.length];
        for (int i = 0; i < this.buttons.length; i++)
        {
            this.buttonOriginalPosition[i] = ((UnityEngine.GameObject)this.buttons[i]).transform.position;
        }
        // Replaces any style set in the inspector; only the font fields come from the inspector.
        this.titleStyle = new UnityEngine.GUIStyle();
        this.titleStyle.font = this.TitleFont;
        this.titleStyle.normal.textColor = UnityEngine.Color.black;
        this.titleStyle.alignment = UnityEngine.TextAnchor.UpperCenter;
        this.scoreStyle = new UnityEngine.GUIStyle();
        this.scoreStyle.font = this.ScoreFont;
        this.scoreStyle.normal.textColor = UnityEngine.Color.black;
        this.scoreStyle.alignment = UnityEngine.TextAnchor.UpperLeft;
        // With names "A" and "B" this gives "A's and\nB's Stats", which draws as two lines.
        this.title = DriverLibrary.DriverName + "'s and\n" + DriverLibrary.PassengerName + "'s Stats";
        this.totalScore = Global.DriverInfo.AddComma(Global.DriverInfo.GetTotalScore());
        this.bestScore = Global.DriverInfo.AddComma(Global.DriverInfo.GetBestScore());
        // With an average of 3, stars 0, 1 and 2 get star_on and the other two keep their current
        // texture; stars needs at least five entries.
        int averageStars = Global.DriverInfo.GetAverageStars();
        index = 0;
        for (; index < 5; index++)
        {
            if (index < averageStars)
            {
                this.stars[index].texture = this.star_on;
            }
        }
        // Checks values 1 through 6 and hides cars[j - 1] when the count returned equals 8, so
        // cars needs six entries.
        for (int j = 1; j <= 6; j++)
        {
            if (Global.DriverInfo.GetUnlockedTracks(j) == 8)
            {
                this.cars[j - 1].enabled = false;
            }
        }

        // Laying the artwork out in Awake means the first frame already shows it scaled; the labels
        // can only be drawn inside a GUI event.
        StretchKeepAspect();
        if (UnityEngine.Event.current != null) OnGUI();
    }

    /// <summary>
    /// Any name other than "Back" does nothing on this screen.
    /// </summary>
    public void ButtonClick(string name)
    {
        if (name == "Back")
        {
            UnityEngine.Application.LoadLevel("welcome");
        }
    }

    public void OnGUI()
    {
        StretchKeepAspect();
        float deviceAspectRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float guiScaleRatio = 0f;
        float horizontalOffset = 0f;
        float verticalOffset = 0f;
        // A ratio of 4/3 or wider fits the height and centres horizontally; a narrower one fits
        // the width and centres vertically.
        if (!(deviceAspectRatio < 4f / 3f))
        {
            guiScaleRatio = UnityEngine.Screen.height / this.targetResolutionHeight;
            horizontalOffset = (UnityEngine.Screen.width - this.targetResolutionWidth * guiScaleRatio) / 2f;
            verticalOffset = 0f;
        }
        else
        {
            if (deviceAspectRatio < 4f / 3f)
            {
                guiScaleRatio = UnityEngine.Screen.width / this.targetResolutionWidth;
                horizontalOffset = 0f;
                verticalOffset = (UnityEngine.Screen.height - this.targetResolutionHeight * guiScaleRatio) / 2f;
            }
        }

        // The offset is applied first and then the scale, so a label at design point (0, 20) on a
        // 1280x720 screen lands at (160, 18.75).
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(horizontalOffset, verticalOffset, 0f), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(guiScaleRatio, guiScaleRatio, 1f));
        if (!this.quitMessage.enabled)
        {
            // The 1024-wide rect spans the whole design width, so the upper-centre alignment
            // centres the title over the artwork.
            UnityEngine.GUI.Label(new UnityEngine.Rect(this.titleOffset.x, this.titleOffset.y, 1024f, 200f), this.title, this.titleStyle);
            UnityEngine.GUI.Label(new UnityEngine.Rect(this.totalScoreOffset.x, this.totalScoreOffset.y, 250f, 200f), this.totalScore, this.scoreStyle);
            UnityEngine.GUI.Label(new UnityEngine.Rect(this.bestScoreOffset.x, this.bestScoreOffset.y, 250f, 200f), this.bestScore, this.scoreStyle);
        }
    }

    public void StretchKeepAspect()
    {
        float deviceAspectRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float guiAspectRatio = 4f / 3f;
        // Example: 1280x720 has ratio 1.78, so scaleFactor = 720/768 = 0.9375, the art is 960
        // wide, and xPosition = (1280 - 960) / 2 = 160.
        if (!(deviceAspectRatio < guiAspectRatio))
        {
            this.scaleFactor = (float)UnityEngine.Screen.height / this.targetResolutionHeight;
            float xPosition = (UnityEngine.Screen.width - this.targetResolutionWidth * this.scaleFactor) / 2f;
            // Rect is a value type, so each change is made on a copy and written back to
            // pixelInset.
            UnityEngine.Rect pixelInset = this.background.pixelInset;
            pixelInset.x = xPosition;
            this.background.pixelInset = pixelInset;
            pixelInset = this.background.pixelInset;
            pixelInset.y = 0f;
            this.background.pixelInset = pixelInset;
        }
        else
        {
            // Example: 1024x1024 has ratio 1, so scaleFactor = 1 and yPosition = (1024 - 768) / 2
            // = 128.
            this.scaleFactor = (float)UnityEngine.Screen.width / this.targetResolutionWidth;
            UnityEngine.Rect backgroundX = this.background.pixelInset;
            backgroundX.x = 0f;
            this.background.pixelInset = backgroundX;
            float yPosition = (UnityEngine.Screen.height - this.targetResolutionHeight * this.scaleFactor) / 2f;
            UnityEngine.Rect backgroundY = this.background.pixelInset;
            backgroundY.y = yPosition;
            this.background.pixelInset = backgroundY;
        }

        for (int n = 0; n < this.buttonTextures.length; n++)
        {
            UnityEngine.GUITexture buttonTexture = (UnityEngine.GUITexture)this.buttonTextures[n];
            UnityEngine.Rect originalInset = this.buttonTexturesOriginalInset[n];
            UnityEngine.Rect inset = buttonTexture.pixelInset;
            // The same centring offset as the background is added so buttons stay aligned with the
            // art; it is 0 on the axis that fills the screen. At 1280x720, an original x of 100
            // becomes 100 * 0.9375 + 160 = 253.75.
            inset.x = originalInset.x * this.scaleFactor + ((float)UnityEngine.Screen.width - this.targetResolutionWidth * this.scaleFactor) / 2f;
            inset.y = originalInset.y * this.scaleFactor + ((float)UnityEngine.Screen.height - this.targetResolutionHeight * this.scaleFactor) / 2f;
            inset.width = originalInset.width * this.scaleFactor;
            inset.height = originalInset.height * this.scaleFactor;
            buttonTexture.pixelInset = inset;
        }

        UnityEngine.Rect backgroundWidth = this.background.pixelInset;
        // A 1024-wide background at scale 0.9375 becomes 960 pixels wide.
        backgroundWidth.width = this.backgroundOriginalInset.width * this.scaleFactor;
        this.background.pixelInset = backgroundWidth;

        UnityEngine.Rect backgroundHeight = this.background.pixelInset;
        backgroundHeight.height = this.backgroundOriginalInset.height * this.scaleFactor;
        this.background.pixelInset = backgroundHeight;
    }

    public void Main()
    {
    }
}

[System.Serializable]
public class MainMenuScreen : UnityEngine.MonoBehaviour
{
    private UnityEngine.GUITexture background;
    private UnityEngine.Rect backgroundOriginalInset;
    private UnityScript.Lang.Array buttonTextures;
    private UnityEngine.Rect[] buttonTexturesOriginalInset;
    private UnityScript.Lang.Array buttons;
    private UnityEngine.Vector3[] buttonOriginalPosition;
    private float targetResolutionWidth;
    private float targetResolutionHeight;
    private float scaleFactor;
    public bool loading;
    public UnityEngine.GUITexture loadingScreen;
    public UnityEngine.AsyncOperation async;
    public UnityEngine.Vector2 textOffset;
    public UnityEngine.GUIStyle textStyle;

    public MainMenuScreen()
    {
        this.targetResolutionWidth = 1024f;
        this.targetResolutionHeight = 768f;
    }

    public void Awake()
    {
        // Needs objects named "Background" and "Buttons" in the scene, because Find returns null
        // for a missing name.
        this.background = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("Background").GetComponent(typeof(UnityEngine.GUITexture));
        this.backgroundOriginalInset = this.background.pixelInset;
        this.buttonTextures = (UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.Find("Buttons").GetComponentsInChildren(typeof(UnityEngine.GUITexture));
        this.buttonTexturesOriginalInset = new UnityEngine.Rect[this.buttonTextures.length];
        for (int n = 0; n < this.buttonTexturesOriginalInset.Length; n++)
        {
            this.buttonTexturesOriginalInset[n] = ((UnityEngine.GUITexture)this.buttonTextures[n]).pixelInset;
        }
        this.buttons = (UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.FindGameObjectsWithTag("Button");
        this.buttonOriginalPosition = new UnityEngine.Vector3[this.buttons.length];
        for (int i = 0; i < this.buttons.length; i++)
        {
            this.buttonOriginalPosition[i] = ((UnityEngine.GameObject)this.buttons[i]).transform.position;
        }

        StretchKeepAspect();
        if (UnityEngine.Event.current != null) OnGUI();
    }
    
    public void StretchKeepAspect()
    {
        float deviceAspectRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float guiAspectRatio = 4f / 3f;
        if (!(deviceAspectRatio < guiAspectRatio))
        {
            this.scaleFactor = (float)UnityEngine.Screen.height / this.targetResolutionHeight;
            float xPosition = (UnityEngine.Screen.width - this.targetResolutionWidth * this.scaleFactor) / 2f;
            UnityEngine.Rect pixelInset = this.background.pixelInset;
            pixelInset.x = xPosition;
            this.background.pixelInset = pixelInset;
            pixelInset = this.background.pixelInset;
            pixelInset.y = 0f;
            this.background.pixelInset = pixelInset;
        }
        else
        {
            this.scaleFactor = (float)UnityEngine.Screen.width / this.targetResolutionWidth;
            UnityEngine.Rect backgroundX = this.background.pixelInset;
            backgroundX.x = 0f;
            this.background.pixelInset = backgroundX;
            float yPosition = (UnityEngine.Screen.height - this.targetResolutionHeight * this.scaleFactor) / 2f;
            UnityEngine.Rect backgroundY = this.background.pixelInset;
            backgroundY.y = yPosition;
            this.background.pixelInset = backgroundY;
        }

        for (int n = 0; n < this.buttonTextures.length; n++)
        {
            UnityEngine.GUITexture buttonTexture = (UnityEngine.GUITexture)this.buttonTextures[n];
            UnityEngine.Rect originalInset = this.buttonTexturesOriginalInset[n];
            UnityEngine.Rect inset = buttonTexture.pixelInset;
            inset.x = originalInset.x * this.scaleFactor + ((float)UnityEngine.Screen.width - this.targetResolutionWidth * this.scaleFactor) / 2f;
            inset.y = originalInset.y * this.scaleFactor + ((float)UnityEngine.Screen.height - this.targetResolutionHeight * this.scaleFactor) / 2f;
            inset.width = originalInset.width * this.scaleFactor;
            inset.height = originalInset.height * this.scaleFactor;
            buttonTexture.pixelInset = inset;
        }

        UnityEngine.Rect backgroundWidth = this.background.pixelInset;
        backgroundWidth.width = this.backgroundOriginalInset.width * this.scaleFactor;
        this.background.pixelInset = backgroundWidth;

        UnityEngine.Rect backgroundHeight = this.background.pixelInset;
        backgroundHeight.height = this.backgroundOriginalInset.height * this.scaleFactor;
        this.background.pixelInset = backgroundHeight;
    }
    
    public void OnGUI()
    {
        // The artwork is rescaled on each GUI pass, so changes in screen size are picked up.
        StretchKeepAspect();
        float deviceAspectRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float guiScaleRatio = 0f;
        float horizontalOffset = 0f;
        float verticalOffset = 0f;
        if (!(deviceAspectRatio < 4f / 3f))
        {
            guiScaleRatio = UnityEngine.Screen.height / this.targetResolutionHeight;
            horizontalOffset = (UnityEngine.Screen.width - this.targetResolutionWidth * guiScaleRatio) / 2f;
            verticalOffset = 0f;
        }
        else
        {
            if (deviceAspectRatio < 4f / 3f)
            {
                guiScaleRatio = UnityEngine.Screen.width / this.targetResolutionWidth;
                horizontalOffset = 0f;
                verticalOffset = (UnityEngine.Screen.height - this.targetResolutionHeight * guiScaleRatio) / 2f;
            }
        }

        for (int n = 0; n < this.buttons.length; n++)
        {
            UnityEngine.Transform buttonTransform = ((UnityEngine.GameObject)this.buttons[n]).transform;
            // Each position is rebuilt from the one captured in Awake, so repeated passes don't
            // compound. At 1280x720 the factor is 1024 * 0.9375 / 1280 = 0.75, so an original x of
            // 0.5 becomes 0.375.
            float xPos = this.buttonOriginalPosition[n].x * this.targetResolutionWidth * guiScaleRatio / UnityEngine.Screen.width;
            UnityEngine.Vector3 xPosition = buttonTransform.position;
            xPosition.x = xPos;
            buttonTransform.position = xPosition;

            // At 1280x720 the factor is 768 * 0.9375 / 720 = 1, so y keeps its captured value
            // there.
            float yPos = this.buttonOriginalPosition[n].y * this.targetResolutionHeight * guiScaleRatio / UnityEngine.Screen.height;
            UnityEngine.Vector3 yPosition = buttonTransform.position;
            yPosition.y = yPos;
            buttonTransform.position = yPosition;
        }

        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(horizontalOffset, verticalOffset, 0f), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(guiScaleRatio, guiScaleRatio, 1f));
        // loading is set by ButtonClick once the async load starts, so the text appears over the
        // loading movie.
        if (this.loading)
        {
            // The rect covers the full design area, so textStyle's alignment places the text
            // within 1024x768 design units.
            UnityEngine.GUI.Label(new UnityEngine.Rect(this.textOffset.x, this.textOffset.y, 1024f, 768f), "Loading...", this.textStyle);
        }
    }

    public void ButtonClick(string name)
    {
        if (name == "level0")
        {
            // Sets bucket to -1 on GameState before the level loads.
            GameState.bucket = -1;
            this.loadingScreen.enabled = true;
            // The loading texture must be a MovieTexture, or this cast throws.
            UnityEngine.MovieTexture movieTexture = (UnityEngine.MovieTexture)this.loadingScreen.texture;
            movieTexture.loop = true;
            movieTexture.Play();
            // Keeping the AsyncOperation in a field lets the scene keep loading while the movie
            // plays.
            this.async = UnityEngine.Application.LoadLevelAsync(name);
            this.loading = true;
        }
        else
        {
            if (name == "play")
            {
                // With no players recorded, the team description scene opens; otherwise team
                // selection opens.
                if (Global.DriverInfo.GetPlayerCount() == 0)
                {
                    UnityEngine.Application.LoadLevel("team_description");
                }
                else
                {
                    UnityEngine.Application.LoadLevel("select_team");
                }
            }
            else
            {
                // Any other button name is used directly as a scene name, so such buttons must be
                // named after existing scenes.
                UnityEngine.Application.LoadLevel(name);
            }
        }
    }

    public void Main()
    {
    }
}
