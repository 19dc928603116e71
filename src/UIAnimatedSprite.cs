/*
 * Plays a sprite-sheet animation by showing one cell of the atlas sprite at a time, treating the
 * sprite's rect as a grid of width columns by height rows. Awake captures that rect and the grid
 * size. LateUpdate advances currentFrame on a timer, UpdateFrame turns the index into a cell
 * offset, and UpdateUVs writes the cell into the base class's non-public outer UV. OnFill then
 * draws the quad with those coordinates.
 */
using System.Reflection;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("EvdaTia/UI/UIAnimatedSprite")]
public class UIAnimatedSprite : UISprite {
    public enum Direction { Forward, Reverse }
    private FieldInfo mOuterUVField;

    public bool ignoreTimeScale = false;

    private float time;
    private float invertedFrameRate;
    private int numTotalFrames;
    private int currentFrame;
    private Vector2 frame;
    private Rect originalUV;
    private Vector2 frameSize;

    [SerializeField]
    private float fps = 30f;
    public int height = 1;
    public int width = 1;
    public WrapMode wrapeMode = WrapMode.Loop;
    public bool autoStart = true;
    private bool play = true;
    public Direction direction = Direction.Forward;

    /// <summary>
    /// Reads and writes UIBasicSprite's non-public mOuterUV field through reflection; the FieldInfo
    /// is looked up on first use and cached.
    /// </summary>
    private Rect OuterUV {
        get {
            if (mOuterUVField == null) {
                mOuterUVField = typeof(UIBasicSprite).GetField("mOuterUV", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            return (Rect) mOuterUVField.GetValue(this);
        }
        set {
            if (mOuterUVField == null) {
                mOuterUVField = typeof(UIBasicSprite).GetField("mOuterUV", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            mOuterUVField.SetValue(this, value);
        }
    }



    /// <summary>
    /// This is seconds per frame, not the clip's total length: 30 fps gives about 0.033.
    /// </summary>
    public float Length {
        get { return 1f /fps; }
    }

    private int FirstFrame {
        get { return (direction == Direction.Reverse) ? numTotalFrames - 1 : 0; }
    }

    private int LastFrame {
        get { return (direction == Direction.Reverse) ? 0 : numTotalFrames - 1; }
    }



    public float FPS {
        get {
            return fps;
        }
        // Keeps the cached interval in step with fps. A value of zero makes the interval infinite,
        // so LateUpdate never advances.
        set {
            fps = value;
            invertedFrameRate = 1f /fps;
        }
    }


    protected override void Awake() {
        base.Awake();

        UISpriteData sprite = atlas.GetSprite(spriteName);
        if ( sprite != null ) originalUV = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);

        invertedFrameRate = 1f / fps;
        // Frames are numbered row by row across the grid; for example, 4 columns by 2 rows gives 8
        // frames.
        numTotalFrames = width * height;
        currentFrame = 0;
        time = 0;
        play = autoStart;
        frame = Vector2.zero;
        frameSize = new Vector2(1f /width, 1f /height);

        UpdateFrame();
    }

    protected override void OnDisable() {
        base.OnDisable();

        // Restores the UVs of the whole atlas sprite so the disabled widget no longer shows a
        // single cell.
        OuterUV = NGUIMath.ConvertToTexCoords(originalUV, atlas.texture.width, atlas.texture.height);
        MarkAsChanged();
    }

    protected override void OnEnable() {
        base.OnEnable();

        UpdateFrame();
    }
    
    public void LateUpdate() {
        if (play) {
            // The unscaled delta is real time, so the animation runs at any timeScale, including
            // zero.
            time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

            // At most one frame is advanced per tick, and the leftover time is dropped. A 30 fps
            // clip rendered at 60 fps therefore advances roughly every second tick.
            if (time >= invertedFrameRate) {
                time = 0;
                currentFrame += (direction == Direction.Reverse) ? -1 : 1;
                // Past either end, Loop restarts at FirstFrame and Once returns to FirstFrame and
                // stops. ClampForever holds LastFrame and stops, and every other mode returns to
                // FirstFrame and stops.
                if (currentFrame > (numTotalFrames - 1) || currentFrame < 0) {
                    switch (wrapeMode) {
                        case WrapMode.Loop:
                            currentFrame = FirstFrame;
                            break;

                        case WrapMode.Once:
                            currentFrame = FirstFrame;
                            play = false;
                            break;

                        case WrapMode.ClampForever:
                            currentFrame = LastFrame;
                            play = false;
                            break;

                        default:
                            currentFrame = FirstFrame;
                            play = false;
                            break;
                    }
                }
                UpdateFrame();
            }
        }
    }

    protected override void OnStart() {
        base.OnStart();
        OnEnable(); // This makes sense in terms of component lifetime (as opposed to Awake).
    }

    public void UpdateUVs(bool force) {
        if ( atlas != null && atlas.texture != null ) {
            Vector2 v1 = frame;
            v1.x = originalUV.x + v1.x * originalUV.width;
            v1.y = originalUV.y + v1.y * originalUV.height;

            Rect uv = new Rect(v1.x, v1.y, frameSize.x * originalUV.width, frameSize.y * originalUV.height);

            OuterUV = NGUIMath.ConvertToTexCoords(uv, atlas.texture.width, atlas.texture.height);
            MarkAsChanged();
        }
    }

    /// <summary>
    /// The sprite is fetched from the atlas if it is not cached yet, and the current cell rect is
    /// passed as both the outer and the inner UV.
    /// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols) {
        Texture tex = mainTexture;
        if (tex == null) return;
        if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
        if (mSprite == null) return;

        int offset = verts.size;
        Fill(verts, uvs, cols, OuterUV, OuterUV);

        if (onPostFill != null) {
            onPostFill(this, offset, verts, uvs, cols);
        }
    }

    public void Play() {
        currentFrame = FirstFrame;
        play = true;
    }

    /// <summary>
    /// Unlike Pause, this resets to FirstFrame and redraws it at once.
    /// </summary>
    public void Stop() {
        currentFrame = FirstFrame;

        UpdateFrame();
        UpdateUVs(true);

        play = false;
    }

    public void Pause() {
        play = false;
    }

    public void Continue() {
        play = true;
    }

    /// <summary>
    /// Frame 5 on a 4-column, 2-row grid gives posX 1 and posY 1, an offset of (0.25, 0.5).
    /// UpdateUVs scales that by the sprite rect and sizes the cell to a quarter of its width and
    /// half its height.
    /// </summary>
    private void UpdateFrame() {
        int posX = currentFrame % width;
        int posY = (currentFrame - posX) / width;

        frame.x = (float) posX / width;
        frame.y = (float) posY / height;

        UpdateUVs(false);
    }
}
