using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace EasterBunneh
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Exposes the batch created in LoadContent; it is null until LoadContent has run, so
        /// components must not read it earlier.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; } 
        }
        Texture2D gamebg;
        Texture2D egg;
        Texture2D eggcollision;
        Texture2D hand;
        Texture2D palete;
        Texture2D colors;
        Texture2D brushtool;
        Texture2D bucket;
        Texture2D hammer;
        Texture2D whitebrush;
        Texture2D brushcolor;
        Texture2D sticker_icon;
        Texture2D backarrow;
        Texture2D bunneh1;
        Texture2D eb1;
        Texture2D hammer2;
        Texture2D hammersmash;
        Texture2D eggsmash;
        Texture2D chainsaw_icon;
        Texture2D chainsaw_base;
        Texture2D saw1;
        Texture2D saw2;
        Texture2D saw3;
        Texture2D cuteggs;
        Texture2D speechbubble;
        Texture2D lasercannon;
        Texture2D laserhole;
        Texture2D laserbeam;
        Texture2D chargeupglow;
        Texture2D particleplasma;
        Texture2D abutton;
        Texture2D ybutton;
        Texture2D xbutton;
        Texture2D lt;
        Texture2D rt;
        Texture2D flamethrower;
        Texture2D fa1;
        Texture2D fa2;
        Texture2D fa3;
        Texture2D ash1;
        Texture2D ash2;
        Texture2D eb2;
        Texture2D eb3;
        Texture2D bunneh2;
        Texture2D bunneh3;
        Texture2D bunneh4;
        Texture2D mainlogo;
        Texture2D ontop;
        Texture2D yolk;
        Texture2D cb1;
        Texture2D cb2;
        Texture2D cb_directions;
        Texture2D cb_destroy;
        Texture2D cb_stickers;
        Texture2D cb_paint;
        Texture2D fb1;
        Texture2D fb2;
        Texture2D fb_destroy;
        Texture2D sticker1;
        Texture2D sticker2;
        Texture2D sticker3;
        Texture2D sticker4;
        Texture2D sticker5;
        Texture2D testtex;
        SpriteFont gameFont;
        SpriteFont bubbleFont;
        Song bunneh_loop;
        Song bunneh_intro;
        Song bunneh;
        /// <summary>
        /// Latches that make MediaPlayer.Play run once: intro_played for the Intro song, played for
        /// the main song. played also guards the ActiveSongChanged subscription, which would
        /// otherwise be added again every frame.
        /// </summary>
        bool intro_played;
        bool played;
        SoundEffect bucket_fill;
        SoundEffect error;
        SoundEffect select;
        SoundEffect chainsaw_end;
        SoundEffect chainsaw_sfx;
        SoundEffect flame_sfx;
        SoundEffect hammer_sfx;
        SoundEffect laser_beam_sfx;
        SoundEffect laser_loud_sfx;
        SoundEffect laser_shoot_sfx;
        /// <summary>
        /// Instances are kept so looping or long sounds can be stopped later: chainsaw_inst is
        /// created in Update when the saw arrives and stopped in Draw on the smash, flame_inst
        /// likewise, laser_charge is created in Draw while charging, and laser_beam when the laser
        /// fires.
        /// </summary>
        SoundEffectInstance chainsaw_inst;
        SoundEffectInstance flame_inst;
        SoundEffectInstance laser_charge;
        SoundEffectInstance laser_beam;
        /// <summary>
        /// One-shot latches so each tool sound starts once per run; the end-of-sequence resets in
        /// Draw clear them again so the next run can play them.
        /// </summary>
        bool hammer_played;
        bool chainsaw_played;
        bool chainsaw_end_played;
        bool flame_played;
        bool laser_shoot_played;
        bool laser_beam_played;
        bool laser_loud_played;
        /// <summary>
        /// activeBunneh picks which of the two speaking characters Draw shows, bunnehFace is the
        /// index of the current face frame, and faceCounter counts milliseconds since the face last
        /// changed.
        /// </summary>
        int activeBunneh;
        int bunnehFace;
        int faceCounter;
        int msg_timer;
        int credit_timer;
        /// <summary>
        /// Lerp amount for the logo fade in Credits, raised by 0.05 per Draw frame while at most 1,
        /// so the logo reaches full white after about 20 frames.
        /// </summary>
        float logolerp;
        int repeatTimer;
        GamePadState GPrepeat;
        KeyboardState KBrepeat;

        /// <summary>
        /// The four palette tools; Update branches on it for input and Draw for the side panel and
        /// the speech bubble.
        /// </summary>
        enum BrushMode
        {
            Bucket,Paint,Destroy,Sticker
        }
        /// <summary>
        /// Starts at Bucket, and every finished destruction sequence puts it back to Bucket.
        /// </summary>
        BrushMode brushMode = BrushMode.Bucket;
        //BUTTON STATES
        KeyboardState currentKBState;
        /// <summary>
        /// Previous-frame input. A new press is "down now and up last"; the menu and Escape use the
        /// opposite, "up now and down last", so they act on release.
        /// </summary>
        KeyboardState lastKBState;
        GamePadState currentGPState;
        GamePadState lastGPState;

        //LISTS & GAME OBJECTS
        List<SavableEgg> eggList = new List<SavableEgg>();
        /// <summary>
        /// Setting this replaces the whole list. Once gameLoaded is true and loadfirstegg false,
        /// the first-egg block in Update copies entry 0 into the editing fields.
        /// </summary>
        public List<SavableEgg> EggList
        {
            get { return eggList; }
            set { eggList = value; }
        }
        /// <summary>
        /// Eight sticker kinds; getStickerTexture maps One to Five to sticker1 to sticker5, Six to
        /// sticker_icon, Seven to bunneh1 and Eight to eb1.
        /// </summary>
        public enum StickerTex
        {
            One, Two, Three, Four, Five, Six, Seven, Eight
        }
        /// <summary>
        /// Update and Draw each branch on this. Only Credits, Intro, GameMenu, Playing and Paused
        /// have branches in them; Basket and Options can be set from the menu but have no branch.
        /// </summary>
        public enum GameState
        {
            Intro, GameMenu, Playing, Basket, Paused, Options, Credits
        }
        /// <summary>
        /// One color per menu item, indexed like selectedMenuItem: the selected item is black and
        /// the rest are white.
        /// </summary>
        Color[] menuColors = new Color[4];
        /// <summary>
        /// The game opens on Credits, the timed logo fade that Draw ends after 6000 ms.
        /// </summary>
        GameState gameState = GameState.Credits;
        public GameState currentGameState
        {
            get { return gameState; }
            set { gameState = value; }
        }
        /// <summary>
        /// Set from outside through GameIsLoaded, and cleared by Update when a different pad takes
        /// control. The first-egg block keys off it together with loadfirstegg.
        /// </summary>
        bool gameLoaded;
        public bool GameIsLoaded
        {
            get { return gameLoaded; }
            set { gameLoaded = value; }
        }
        /// <summary>
        /// True once a pad has pressed A or Start; cleared when that pad disconnects, which makes
        /// the next Update scan all four pads again.
        /// </summary>
        bool controllerSet;
        public bool ControllerIsSet
        {
            get { return controllerSet; }
        }
        /// <summary>
        /// Whether base.Draw, which draws the components including the particle systems, has
        /// already run this frame, so the Playing branch does not draw them a second time.
        /// </summary>
        bool drawn;
        /// <summary>
        /// Milliseconds spent in Intro; at 38000 Update moves on to Playing by itself.
        /// </summary>
        int introcounter;
        /// <summary>
        /// False means the first-egg block in Update is still pending. Sign-in, a disconnect or a
        /// switch to another pad sets it back to false.
        /// </summary>
        bool loadfirstegg;
        Color logoin = Color.Transparent;
        int msg_timerp;
        int msg_timers;
        /// <summary>
        /// Index of the controlling pad; it holds the enum default, PlayerIndex.One, until a pad is
        /// chosen, and Update reads that pad's state even before then.
        /// </summary>
        PlayerIndex indx;
        public PlayerIndex controllerIndex
        {
            get { return indx; }
        }
        /// <summary>
        /// Menu selection from 0 to 3. arrowHeight is derived as 310 + 50 × item, so item 2 gives
        /// 410.
        /// </summary>
        int selectedMenuItem;
        int arrowHeight = 310;
        /// <summary>
        /// Drive the pulse of highlight_scale: 20 steps up, then 20 down, each step at least 15 ms
        /// apart.
        /// </summary>
        int highlight_timer;
        int highlight_counter;

        //DESTRUCTION MODE
        int bunneh_dest_timer;
        /// <summary>
        /// sN is true while sticker slot N has been picked up and follows the cursor. Each flag is
        /// independent, so more than one can be held at once.
        /// </summary>
        bool s1;
        bool s2;
        bool s3;
        bool s4;
        bool s5;
        bool s6;
        bool s7;
        bool s8;
        /// <summary>
        /// True while a tool's sequence is running; the *_eggsmashed flags mark its second phase.
        /// While any of these eight flags is set, saving, egg switching, mode buttons and tool
        /// selection are all blocked.
        /// </summary>
        public bool hammer_active;
        public bool chainsaw_active;
        public bool laser_active;
        public bool flame_active;
        /// <summary>
        /// Draw and placement position of a held sticker, recomputed each Sticker frame as the
        /// cursor X minus the texture width plus 10 × N. For example, with cursor X 600 and a
        /// 100-wide sticker1, s1_v.X becomes 510.
        /// </summary>
        Vector2 s1_v;
        Vector2 s2_v;
        Vector2 s3_v;
        Vector2 s4_v;
        Vector2 s5_v;
        Vector2 s6_v;
        Vector2 s7_v;
        Vector2 s8_v;
        /// <summary>
        /// A single query object is reused: Draw reads it when complete and then issues the next
        /// one.
        /// </summary>
        OcclusionQuery query;
        // The states of the two passes of IssueOcclusionQuery, handed to SpriteBatch.Begin.
        BlendState noColorWrite = new BlendState { ColorWriteChannels = ColorWriteChannels.None };
        /// <summary>
        /// CompareFunction.Always passes every pixel, and Replace writes ReferenceStencil 1
        /// wherever a pixel survives the alpha test. Depth is off so no pixel of the mask is
        /// rejected by depth.
        /// </summary>
        DepthStencilState maskStencil = new DepthStencilState { DepthBufferEnable = false, StencilEnable = true,
            StencilFunction = CompareFunction.Always, StencilPass = StencilOperation.Replace, StencilFail = StencilOperation.Keep, ReferenceStencil = 1 };
        /// <summary>
        /// Equal with reference 1 passes only pixels that lie over the mask, and Keep leaves the
        /// stencil as it is. These passing pixels are what the occlusion query counts.
        /// </summary>
        DepthStencilState probeStencil = new DepthStencilState { DepthBufferEnable = false, StencilEnable = true,
            StencilFunction = CompareFunction.Equal, StencilPass = StencilOperation.Keep, ReferenceStencil = 1 };
        /// <summary>
        /// Needed because stencil writes ignore alpha on their own. Without it the whole
        /// eggcollision rectangle, transparent corners included, would be marked.
        /// </summary>
        AlphaTestEffect alphaTest;
        /// <summary>
        /// True while a query has been issued but its result not yet read; a new query is issued
        /// only after the previous one completes.
        /// </summary>
        bool queryActive;
        /// <summary>
        /// Pixel count from the last completed query: the number of pixels of the 10x10 cursor
        /// square that lie over the egg mask, from 0 up to 100. Any value above 0 is treated as
        /// "over the egg" by painting and sticker placement.
        /// </summary>
        int collisionCount;
        /// <summary>
        /// Milliseconds since each tool's timeline started. Each counter is reset to 0 while its
        /// tool is still sliding into place, so its timeline starts at arrival; Update and Draw
        /// both read it.
        /// </summary>
        int hammer_counter;
        int chainsaw_counter;
        int laser_counter;
        int flame_counter;
        /// <summary>
        /// Rotation in radians passed to the hammer sprite and the fading chainsaw sprite.
        /// </summary>
        float hammer_angle;
        /// <summary>
        /// eggColor is the tint shown on the egg, easing toward the hovered swatch or back to
        /// setColor. setColor is the committed fill that is saved with the egg.
        /// </summary>
        Color eggColor = Color.White;
        Color tempeggColor = Color.White;
        Color setColor = Color.White;
        /// <summary>
        /// Tint of the full-screen testtex overlay that darkens the scene during a tool run and
        /// fades away after the smash.
        /// </summary>
        Color fadeout = Color.Transparent;
        /// <summary>
        /// paintsetColor is the committed brush color. painteggColor eases toward it or toward the
        /// hovered swatch, and strokes take painteggColor, so a stroke made mid-blend gets the
        /// blended color.
        /// </summary>
        Color paintsetColor = Color.Black;
        Color painteggColor = Color.Black;
        /// <summary>
        /// Registered as components in the constructor, so they are drawn by base.Draw rather than
        /// by this class's own batch.
        /// </summary>
        PlasmaParticleSystem plasmaps;
        FlameParticleSystem flameps;
        ExplosionSmokeParticleSystem smoke;
        /// <summary>
        /// Pulsing alpha from UpdateColor, used through pulseColor on the ash overlay.
        /// </summary>
        float opac;
        public bool hammer_eggsmashed;
        public bool chainsaw_eggsmashed;
        public bool laser_eggsmashed;
        public bool flame_eggsmashed;
        /// <summary>
        /// fadeoutint is the Lerp amount of the hammer overlay fades, rising 0.05 per frame.
        /// colorint is the laser glow amount, rising 0.005 per frame, so the glow needs about 200
        /// frames to reach full.
        /// </summary>
        float fadeoutint;
        float colorint;
        /// <summary>
        /// Index of the egg being edited. It can equal eggList.Count, meaning the egg has not been
        /// stored yet, which is why the save and switch code tests "Count - 1 &lt; currentEgg" and
        /// appends in that case.
        /// </summary>
        int currentEgg;

        /// <summary>
        /// Top-left of the hand sprite and origin of cursorSelector; it starts near mid-screen.
        /// </summary>
        Vector2 cursorPosition = new Vector2(400, 200);

        //SELECTORS
        Rectangle cursorSelector = new Rectangle(400, 247, 10, 10);
        /// <summary>
        /// The selector of the previous Paint frame, compared with the current one to tell whether
        /// the cursor moved. It is updated only in Paint mode.
        /// </summary>
        Rectangle lastCursorSelector = new Rectangle(400, 247, 10, 10);

        //BRUSH OBJECTS
        List<BrushData> brushesData = new List<BrushData>();
        
        //PALETE
        Rectangle palete_pos = new Rectangle(950, 160, 273, 424);
        /// <summary>
        /// Pulses between 1.0 and about 1.1; each frame it is copied into the scale of the active
        /// mode's button.
        /// </summary>
        float highlight_scale = 1.0f;
        /// <summary>
        /// Hit rectangles of the mode buttons. They sit where Draw places the bucket, brush, hammer
        /// and sticker icons.
        /// </summary>
        Rectangle bucket_rect = new Rectangle(1000, 375, 56, 81);
        Rectangle brush_rect = new Rectangle(1000, 465, 65, 44);
        Rectangle destroy_rect = new Rectangle(1100, 375, 84, 67);
        Rectangle sticker_rect = new Rectangle(1100, 465, 67, 62);

        //DESTRUCTION
        Rectangle s1_rect = new Rectangle(1020, 217, 65, 65);
        /// <summary>
        /// Slot rectangles of the sticker panel: Draw stretches each slot's texture into its 65x65
        /// rectangle, and Update hit-tests them.
        /// </summary>
        Rectangle s2_rect = new Rectangle(1090, 217, 65, 65);
        Rectangle s3_rect = new Rectangle(995, 302, 65, 65);
        Rectangle s4_rect = new Rectangle(1062, 302, 65, 65);
        Rectangle s5_rect = new Rectangle(1133, 302, 65, 65);
        Rectangle s6_rect = new Rectangle(980, 387, 65, 65);
        Rectangle s7_rect = new Rectangle(1060, 387, 65, 65);
        Rectangle s8_rect = new Rectangle(1140, 387, 65, 65);
        /// <summary>
        /// Tool icons of the Destroy panel; Draw stretches each icon into its rectangle, so hit
        /// area and picture match.
        /// </summary>
        Rectangle hammer_rect = new Rectangle(990, 310, 90, 90);
        Rectangle chainsaw_rect = new Rectangle(1087, 420, 101, 67);
        Rectangle laser_rect = new Rectangle(1100, 320, 89, 89);
        Rectangle flame_rect = new Rectangle(1040, 230, 106, 77);
        /// <summary>
        /// Screen centre, used as the emission point for the plasma, flame and smoke particles.
        /// </summary>
        Vector2 where = new Vector2(640, 360);

        //STICKERS
        List<Sticker> stickers = new List<Sticker>();
        
        //COLOR SELECTION
        Rectangle back_rect = new Rectangle(1050, 465, 58, 50);
        /// <summary>
        /// Button scales. ClearScales resets them to 1.0 every frame, then hover raises one to 1.1
        /// or the active mode's button takes highlight_scale.
        /// </summary>
        float bucket_scale = 1.0f;
        float brush_scale = 1.0f;
        float destroy_scale = 1.0f;
        float sticker_scale = 1.0f;
        float back_scale = 1.0f;
        /// <summary>
        /// hammer_pos is the resting point tools slide to. rightside is the live tool position,
        /// starting off-screen at X 1280 and eased 10% of the gap per frame; the test "rightside.X
        /// - hammer_pos.X &lt; 1" means arrived. From a 180 px gap that takes about 50 frames,
        /// since 180 × 0.9^50 is about 0.93.
        /// </summary>
        Vector2 hammer_pos = new Vector2(1100,520);
        Vector2 rightside = new Vector2(1280,520);
        Vector2 chainsaw_pos = new Vector2(1280, 820);
        Color throb = Color.White;
        /// <summary>
        /// White whose alpha follows opac; UpdateColor rebuilds it every frame.
        /// </summary>
        Color pulseColor = new Color(1f,1f,1f,0f);
        Color chargeup = Color.Transparent;
        /// <summary>
        /// Animation frame indices advanced once per Draw frame: saw cycles 1 to 3, and flame
        /// cycles 1 to 6, which shows each fire image for two frames.
        /// </summary>
        int saw = 1;
        int flame = 1;
        /// <summary>
        /// Chainsaw jitter offset; shaker steps it through UnitX, One, UnitY and Zero, one per
        /// frame.
        /// </summary>
        Vector2 shake = new Vector2(0,0);

        int shaker = 1;
        /// <summary>
        /// Tint of the smashed-egg remains, faded toward transparent at the end of each tool run
        /// and reset to white afterwards.
        /// </summary>
        Color fadeeggout = Color.White;

        /// <summary>
        /// True while no controller is assigned; it blocks all Playing input and keeps the pause
        /// message up.
        /// </summary>
        bool ispaused;
        SaveGame sgComponent;
        /// <summary>
        /// True only when the pad that had control, with a game loaded, pressed A or Start again;
        /// it keeps InitiateLoad raised each frame.
        /// </summary>
        bool noControllerChange;

        //COLOR RECTANGLES
        Rectangle red_color = new Rectangle(1040, 187, 42, 31);
        /// <summary>
        /// Color swatches on the palette. Bucket and Paint test them in an if-else chain in this
        /// order, so if the cursor overlaps two swatches the first one listed wins.
        /// </summary>
        Rectangle yellow_color = new Rectangle(1088, 187, 43, 31);
        Rectangle aqua_color = new Rectangle(1088, 224, 65, 41);
        Rectangle green_color = new Rectangle(1017, 224, 65, 41);
        Rectangle pink_color = new Rectangle(1089, 270, 82, 43);
        Rectangle blue_color = new Rectangle(1000, 271, 82, 43);
        Rectangle white_color = new Rectangle(992, 318, 90, 48);
        Rectangle black_color = new Rectangle(1091, 319, 91, 42);

        /// <summary>
        /// Shared static generator behind RandomBetween. rndm is a separate instance used only for
        /// the random face choices.
        /// </summary>
        static Random random = new Random();
        public static Random Random
        {
            get {return random;}
        }
        Random rndm = new Random();

        //XBOX LIVE COMPONENTS
        bool handleSignin;

        /// <summary>
        /// Set by the Back button; while set, the exit prompt is shown and A exits the game or B
        /// cancels.
        /// </summary>
        bool exitprompt;
        
        //MESSAGES
        bool opacFalling;
        /// <summary>
        /// A message is drawn while messageUp is true, StatusMessage is not empty and sec_counter,
        /// in milliseconds, is above 0. Draw counts sec_counter down.
        /// </summary>
        bool messageUp;
        string StatusMessage = "";
        int sec_counter;

        //Switch between colors
        float switchAmount;
        /// <summary>
        /// State of SwitchColors. setfirstcolor false makes the next call capture a new start
        /// color. colorset records that the black swatch has already primed this, so priming
        /// happens only on the first frame of hovering it.
        /// </summary>
        bool setfirstcolor;
        Color switchFrom = Color.White;
        bool colorset;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // The stencil bits are needed by IssueOcclusionQuery, which writes the egg mask into
            // the stencil buffer and tests the cursor square against it.
            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            // OcclusionQuery is a HiDef-only feature in XNA 4.0, so the Reach profile would not
            // support the cursor-over-egg test.
            graphics.GraphicsProfile = GraphicsProfile.HiDef;
            Content.RootDirectory = "Content";

            // Guide calls and the SignedInGamer events used below depend on the gamer services
            // component being registered.
            Components.Add(new GamerServicesComponent(this));
            // Kept in a field because Update drives its InitiateLoad flag directly.
            sgComponent = new SaveGame(this); 
            Components.Add(sgComponent);

            plasmaps = new PlasmaParticleSystem(this, 1);
            Components.Add(plasmaps);

            flameps = new FlameParticleSystem(this, 1);
            Components.Add(flameps);

            smoke = new ExplosionSmokeParticleSystem(this, 2);
            Components.Add(smoke);
            
            Components.Add(new Messages(this));

            // With this set, Guide.IsTrialMode reports trial, so while it stays true the trial
            // branches are the ones taken: marketplace prompts, gray tools and the X button
            // opening the marketplace instead of saving.
            Guide.SimulateTrialMode = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Initializes the registered components; the gamer services, save, particle and
            // message components all get their Initialize call here.
            base.Initialize();
            
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {   
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Each asset name must exist in the content project; a missing one makes Content.Load
            // throw at startup, before the first Update.
            gamebg = Content.Load<Texture2D>("eb_gamebgBU");
            gameFont = Content.Load<SpriteFont>("mainFont");
            egg = Content.Load<Texture2D>("egg");
            eggcollision = Content.Load<Texture2D>("eggcollision");
            bunneh_loop = Content.Load<Song>("bunneh_loop");
            bunneh_intro = Content.Load<Song>("bunneh_intro");
            bunneh = Content.Load<Song>("bunneh");
            bucket_fill = Content.Load<SoundEffect>("bucket_fill2");
            error = Content.Load<SoundEffect>("error2");
            select = Content.Load<SoundEffect>("select2");
            
            hand = Content.Load<Texture2D>("hand");
            
            colors = Content.Load<Texture2D>("colors");
            palete = Content.Load<Texture2D>("palete");
            brushtool = Content.Load<Texture2D>("brushtool");
            
            hammer = Content.Load<Texture2D>("hammer");
            bucket = Content.Load<Texture2D>("bucket");
            
            whitebrush = Content.Load<Texture2D>("whitebrush");
            brushcolor = Content.Load<Texture2D>("brushcolor");
            sticker_icon = Content.Load<Texture2D>("stickericon");
            backarrow = Content.Load<Texture2D>("backarrow");
            bunneh1 = Content.Load<Texture2D>("bunneh1");
            bunneh2 = Content.Load<Texture2D>("bunneh2");
            bunneh3 = Content.Load<Texture2D>("bunneh3");
            bunneh4 = Content.Load<Texture2D>("bunneh4");
            mainlogo = Content.Load<Texture2D>("2guyslogo");
            //Text
            cb1 = Content.Load<Texture2D>("Text/cb1");
            // Speech-bubble text images; Draw chooses among them by brushMode and the message
            // timers.
            cb2 = Content.Load<Texture2D>("Text/cb2");
            cb_directions = Content.Load<Texture2D>("Text/cb_directions");
            cb_destroy = Content.Load<Texture2D>("Text/cb_destroy");
            cb_stickers = Content.Load<Texture2D>("Text/cb_stickers");
            cb_paint = Content.Load<Texture2D>("Text/cb_paint");
            fb1 = Content.Load<Texture2D>("Text/fb1");
            fb2 = Content.Load<Texture2D>("Text/fb2");
            fb_destroy = Content.Load<Texture2D>("Text/fb_destroy");

            eb1 = Content.Load<Texture2D>("eb1");
            eb2 = Content.Load<Texture2D>("eb2");
            eb3 = Content.Load<Texture2D>("eb3");
            ontop = Content.Load<Texture2D>("eb_gamebg");
            yolk = Content.Load<Texture2D>("Destruction/yolk");
            speechbubble = Content.Load<Texture2D>("bubble_box");
            abutton = Content.Load<Texture2D>("xboxControllerButtonA");
            xbutton = Content.Load<Texture2D>("xboxControllerButtonX");
            ybutton = Content.Load<Texture2D>("xboxControllerButtonY");
            lt = Content.Load<Texture2D>("xboxControllerLeftTrigger");
            rt = Content.Load<Texture2D>("xboxControllerRightTrigger");

            ///////////////////DESTRUCTION
            hammer2 = Content.Load<Texture2D>("Destruction/hammer2");
            // Art for the four destruction tools, their animations and the egg remains shown after
            // each smash.
            hammersmash = Content.Load<Texture2D>("Destruction/hammersmash");
            chainsaw_icon = Content.Load<Texture2D>("Destruction/chainsawicon2");
            chainsaw_base = Content.Load<Texture2D>("Destruction/chainsaw");
            saw1 = Content.Load<Texture2D>("Destruction/saw1");
            saw2 = Content.Load<Texture2D>("Destruction/saw2");
            saw3 = Content.Load<Texture2D>("Destruction/saw3");
            lasercannon = Content.Load<Texture2D>("Destruction/lasercannon");
            laserhole = Content.Load<Texture2D>("Destruction/laserhole");
            laserbeam = Content.Load<Texture2D>("Destruction/laserbeam");
            chargeupglow = Content.Load<Texture2D>("Destruction/chargeupglow");
            particleplasma = Content.Load<Texture2D>("Destruction/particleplasma");
            flamethrower = Content.Load<Texture2D>("Destruction/flamethrower");
            fa1 = Content.Load<Texture2D>("Destruction/fireanimation1");
            fa2 = Content.Load<Texture2D>("Destruction/fireanimation2");
            fa3 = Content.Load<Texture2D>("Destruction/fireanimation3");
            ash1 = Content.Load<Texture2D>("Destruction/ashanimation1");
            ash2 = Content.Load<Texture2D>("Destruction/ashanimation2");
            eggsmash = Content.Load<Texture2D>("Destruction/eggsmashed");
            cuteggs = Content.Load<Texture2D>("Destruction/cuteggs");
            
            //STICKERS
            sticker1 = Content.Load<Texture2D>("Stickers/sticker1");
            // Sticker art for slots 1 to 5; slots 6 to 8 reuse sticker_icon, bunneh1 and eb1.
            sticker2 = Content.Load<Texture2D>("Stickers/sticker2");
            sticker3 = Content.Load<Texture2D>("Stickers/sticker3");
            sticker4 = Content.Load<Texture2D>("Stickers/sticker4");
            sticker5 = Content.Load<Texture2D>("Stickers/sticker5");
            
            //TEST TEX
            testtex = Content.Load<Texture2D>("tex");

            //SOUNDS
            chainsaw_end = Content.Load<SoundEffect>("Sounds/chainsaw_end");
            // Tool sounds. The chainsaw, flame and laser sounds are played through instances
            // created later so that they can be stopped.
            chainsaw_sfx = Content.Load<SoundEffect>("Sounds/chainsaw_sfx");
            flame_sfx = Content.Load<SoundEffect>("Sounds/flame_sfx");
            hammer_sfx = Content.Load<SoundEffect>("Sounds/hammer_sfx");
            laser_beam_sfx = Content.Load<SoundEffect>("Sounds/laser_beam_sfx");
            laser_loud_sfx = Content.Load<SoundEffect>("Sounds/laser_loud_sfx");
            laser_shoot_sfx = Content.Load<SoundEffect>("Sounds/laser_shoot_sfx");

            //BUBBLE FONT
            bubbleFont = Content.Load<SpriteFont>("bubblefont");

            // All items start white; the GameMenu branch of Update blackens the selected one.
            menuColors[0] = Color.White;
            menuColors[1] = Color.White;
            menuColors[2] = Color.White;
            menuColors[3] = Color.White;

            // Both objects need a GraphicsDevice, which exists only from here on, so they cannot
            // be built in field initializers.
            query = new OcclusionQuery(GraphicsDevice);
            // The alpha test discards pixels whose alpha is not above 0, so only the opaque part
            // of eggcollision writes the stencil. The projection maps 0..1280 × 0..720 with a
            // top-left origin, matching SpriteBatch's own coordinate space.
            alphaTest = new AlphaTestEffect(GraphicsDevice) { VertexColorEnabled = true, AlphaFunction = CompareFunction.Greater,
                ReferenceAlpha = 0, Projection = Matrix.CreateOrthographicOffCenter(0, 1280, 720, 0, 0, 1) };
            // The handlers are static events; each one reacts only when the event's gamer is on
            // controllerIndex.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            
            base.LoadContent();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //CHECK IF WE'VE SET A CONTROLLER DEVICE TO PLAY THE GAME
            if (!controllerSet)
            {
                // Scans all four pads for A or Start. Every pad that is not pressing sets ispaused
                // to true; the first pad that presses breaks out of the loop after clearing
                // ispaused. If no pad presses, the game stays paused.
                for (int i = 0; i <= 3; i++)
                {
                    //IF WE'RE PRESSING A OR START WE WANT TO BE ABLE TO SET THIS DEVICE AS OUR GAME
                    GamePadState ctrl1 = GamePad.GetState((PlayerIndex)i);
                    // A or Start is read as held, not as a new press, so a pad already holding A
                    // claims control on the very first frame of the scan.
                    if (ctrl1.IsButtonDown(Buttons.A) || ctrl1.IsButtonDown(Buttons.Start))
                    {
                        //IF WE NEWLY GAINED OUR CONTROLLER BACK, RESUME GAME
                        if ((PlayerIndex)i == indx && gameLoaded)
                        {
                            // The same pad came back with a game loaded: the load is requested
                            // again and loadfirstegg is set so the first-egg block does not
                            // overwrite the egg being edited.
                            gameLoaded = true;
                            loadfirstegg = true;
                            sgComponent.InitiateLoad = true;
                            noControllerChange = true;
                        }
                        //IF WE SWITCHED SAVE DATA, GO BACK TO START
                        else
                        {
                            // A different pad, or nothing loaded yet: the loaded state is dropped
                            // so the first-egg block waits for a fresh load.
                            noControllerChange = false;
                            gameLoaded = false;
                            loadfirstegg = false;
                            sgComponent.InitiateLoad = false;
                        }
                        indx = (PlayerIndex)i; //Set this device as our playing device
                        controllerSet = true; //Exit loop once we've set the controller
                        ispaused = false; //Game is no longer paused since we've set up our controller
                        // Clears only the text; messageUp is left as it is.
                        SetMessage("");
                        break;
                    }
                    ispaused = true;
                }
            }
            //WATCH FOR CONNECTION AND DISCONNECTION TO CONTROLLERS (ALLOW PAUSING)
            else
            {
                // A disconnect only clears controllerSet and the load flags; the scan on the next
                // frame then sets ispaused.
                GamePadState ctrl = GamePad.GetState(indx);
                if (!ctrl.IsConnected)
                {
                    controllerSet = false;
                    loadfirstegg = false;
                    sgComponent.InitiateLoad = false;
                }
            }
            
            //PAUSE THE GAME
            if (ispaused)
            {
                // Called every paused frame, so sec_counter is refilled to 1000 ms each time; the
                // message stays up until a pad is assigned and then disappears about 1 s later.
                ShowMessage("PAUSED:Press A to control the game",1);
            }
            
            GamePadState ctrl2 = GamePad.GetState(indx);
            // Keeps asking the save component to load while the original pad is still in use.
            // noControllerChange is only true when control was regained by that same pad.
            if (ctrl2.IsConnected && controllerSet && noControllerChange)
            {
                sgComponent.InitiateLoad = true;
            }

            // Consumes the flag from SignedInGamer_SignedIn one frame later: both load flags are
            // cleared so the first-egg block runs again after the next load.
            if (handleSignin)
            {
                loadfirstegg = false;
                sgComponent.InitiateLoad = false;
                handleSignin = false;
            }

            // Back is read straight from the pad each frame. It only raises the prompt; the prompt
            // itself handles confirm and cancel.
            if (GamePad.GetState(indx).Buttons.Back == ButtonState.Pressed)
            {
                exitprompt = true;
            }

            if (exitprompt)
            {
                ShowMessage("Press A to exit or B to cancel",1);
                // A and B are read as held, not as new presses, and from currentGPState before it
                // is refreshed below, so they reflect the previous frame's input.
                if (currentGPState.IsButtonDown(Buttons.A))
                {
                    this.Exit();
                }
                else if(currentGPState.IsButtonDown(Buttons.B))
                {
                    exitprompt = false;
                }
            }

            

            // Input snapshots of this frame; every check from here on uses them together with the
            // last* states.
            currentKBState = Keyboard.GetState();
            currentGPState = GamePad.GetState(indx);
            // repeatTimer counts milliseconds. Past 35 ms it drops back to 0 and snapshots the
            // input, so held-button repeats such as the Y undo fire only on the frame where it is
            // 0.
            repeatTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (repeatTimer > 35)
            {
                repeatTimer = 0;
                KBrepeat = currentKBState;
                GPrepeat = currentGPState;
            }
            
            //SPECIAL ANNOUCEMENT - BUY THE GAME
            if (currentKBState.IsKeyDown(Keys.X) || currentGPState.IsButtonDown(Buttons.X))
            {
                // In trial mode a new X press opens the marketplace, unless a tool run is in
                // progress. If the call throws, the catch shows the sign-in message for 3 seconds
                // instead.
                if (lastKBState.IsKeyUp(Keys.X) && lastGPState.IsButtonUp(Buttons.X) && 
                    Guide.IsTrialMode && !hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                    && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                {
                    try{ Guide.ShowMarketplace(indx); }catch{ ShowMessage("Sign into Xbox Live to buy this game!",3);}
                }
            }
            
            //Save Egg
            if (currentKBState.IsKeyDown(Keys.X) || currentGPState.IsButtonDown(Buttons.X))
            {
                // Same X edge but for the full game: it saves the current egg. The opposite
                // IsTrialMode tests make sure at most one of the two X blocks runs.
                if (lastKBState.IsKeyUp(Keys.X) && lastGPState.IsButtonUp(Buttons.X) 
                        && !Guide.IsTrialMode && !hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                        && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                {
                    // With an empty list and currentEgg 0, Count - 1 is -1, so the first save
                    // appends the egg as entry 0. With 2 stored eggs and currentEgg 1, the else
                    // branch overwrites entry 1 instead.
                    if (eggList.Count - 1 < currentEgg) //Create new object if we exceed the list
                    {
                        SavableEgg egg = new SavableEgg();
                        egg.Brushing = brushesData;
                        egg.EggColor = setColor;
                        egg.Stickers = stickers;
                        eggList.Add(egg);
                        
                    }
                    //OTHERWISE SET THE CURRNET ONE
                    else
                    {
                        SavableEgg egg = eggList[currentEgg];
                        egg.Brushing = brushesData;
                        egg.EggColor = setColor;
                        egg.Stickers = stickers;
                        // Writes the updated egg back into its slot, so saving works whether
                        // SavableEgg has value or reference semantics.
                        eggList[currentEgg] = egg;
                    }
                    bucket_fill.Play();
                }
            }

            #region LOAD THE 1ST EGG IF WE REACH HERE
            //This section is just for LOADING'S FIRST EGG
            if (gameLoaded && !loadfirstegg)
            {
                // An empty list leaves the editing fields untouched, but loadfirstegg and
                // currentEgg are still set, so the block does not run again.
                if (eggList.Count > 0)
                {
                    // The first egg, whichever index was current when loading finished.
                    SavableEgg egg = eggList[0];
                    // Copies the stored egg's fields into the editing state. eggColor is set as
                    // well, so the egg appears in its color at once instead of easing toward it.
                    brushesData = egg.Brushing;
                    setColor = egg.EggColor;
                    eggColor = egg.EggColor;
                    stickers = egg.Stickers;
                }
                loadfirstegg = true;
                currentEgg = 0;
            }
            #endregion

            if(gameState == GameState.Credits)
            {
                // A is taken as a new press, while Start counts whenever held. Draw also leaves
                // Credits by itself after 6000 ms.
                if(((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                    (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))) || 
                    currentGPState.IsButtonDown(Buttons.Start))
                 {
                     gameState = GameState.Intro;
                 }
            }
            else if(gameState == GameState.Intro)
            {
                if (!intro_played)
                {
                    // The intro song starts once; introcounter then moves to Playing after 38 s
                    // unless A or Start skips ahead.
                    MediaPlayer.Play(bunneh_intro);
                    intro_played = true;
                }
                introcounter += gameTime.ElapsedGameTime.Milliseconds;
                if(introcounter >= 38000)
                {
                    gameState = GameState.Playing;
                }
                if (((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                    (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))) ||
                    currentGPState.IsButtonDown(Buttons.Start))
                {
                    gameState = GameState.Playing;
                }
            }

            if(gameState == GameState.GameMenu)
            {
                if (!played)
                {
                    MediaPlayer.Play(bunneh);
                    MediaPlayer.IsRepeating = false;
                    // PlayBunnehLoop switches to the looping song once this song stops. The played
                    // latch keeps the handler from being subscribed more than once.
                    MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(PlayBunnehLoop);
                    played = true;
                }
                // Keyboard only, and acting on key release. Down from item 3 wraps to 0, and Up
                // from 0 wraps to 3.
                if (currentKBState.IsKeyUp(Keys.Down) && lastKBState.IsKeyDown(Keys.Down))
                {
                    if (selectedMenuItem == 3) { selectedMenuItem = 0; }
                    else { selectedMenuItem++; }
                    for (int i = 0; i < menuColors.Length; i++)
                    {
                        menuColors[i] = Color.White;
                    }
                    menuColors[selectedMenuItem] = Color.Black;
                }
                else if (currentKBState.IsKeyUp(Keys.Up) && lastKBState.IsKeyDown(Keys.Up))
                {
                    if (selectedMenuItem == 0) { selectedMenuItem = 3; }
                    else { selectedMenuItem--; }
                    for (int i = 0; i < menuColors.Length; i++)
                    {
                        menuColors[i] = Color.White;
                    }
                    menuColors[selectedMenuItem] = Color.Black;
                }
                else
                {
                    // Enter also acts on release; each of the four items sets the state it names.
                    if (currentKBState.IsKeyUp(Keys.Enter) && lastKBState.IsKeyDown(Keys.Enter))
                    {
                        switch (selectedMenuItem)
                        {
                            case 0:
                                gameState = GameState.Playing;
                                break;
                            case 1:
                                gameState = GameState.Basket;
                                break;
                            case 2:
                                gameState = GameState.Options;
                                break;
                            case 3:
                                gameState = GameState.Credits;
                                break;
                        }
                    }
                    else
                    {
                        // Re-applied every frame, so the selected item stays black even without a
                        // new key press.
                        menuColors[selectedMenuItem] = Color.Black;
                    }
                }
                arrowHeight = (selectedMenuItem * 50) + 310;
            }
            #region GAME DATA 
            // Starting the main song here covers entering Playing straight from Intro, which skips
            // the menu and its own Play call.
            if (gameState == GameState.Playing && played == false)
            {
                MediaPlayer.Play(bunneh);
                MediaPlayer.IsRepeating = false;
                MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(PlayBunnehLoop);
                played = true;
            }
            // All editing input is skipped while paused, although the cursor selector and the
            // occlusion query keep their last values.
            if (gameState == GameState.Playing && !ispaused)
            {
                //CONTROLLER CONTROLS
                //TOP/BOTTOM
                if (cursorPosition.Y < 0)
                {
                    // Outside the screen the stick is ignored and the cursor is pushed back 3 px
                    // per frame. Keyboard movement is applied later, so the cursor can sit a few
                    // pixels past an edge.
                    cursorPosition.Y += 3;
                }
                else if (cursorPosition.Y > 720)
                {
                    cursorPosition.Y -= 3;
                }
                else { cursorPosition.Y += -currentGPState.ThumbSticks.Left.Y * gameTime.ElapsedGameTime.Milliseconds * 0.30f; }
                //LEFT/RIGHT

                if (cursorPosition.X < 0)
                {
                    cursorPosition.X += 3;
                }
                else if (cursorPosition.X > 1280)
                {
                    cursorPosition.X -= 3;
                }
                else { cursorPosition.X += currentGPState.ThumbSticks.Left.X * gameTime.ElapsedGameTime.Milliseconds * 0.30f; }

                // Escape pauses on release; the Paused branch below resumes on the next Escape
                // release.
                if (currentKBState.IsKeyUp(Keys.Escape) && lastKBState.IsKeyDown(Keys.Escape))
                {
                    gameState = GameState.Paused;
                }

                //KEYBOARD CONTROLS
                #region KEYBOARD CONTROLS
                if (currentKBState.IsKeyDown(Keys.Down))
                {
                    // Arrow keys move 4 px per frame regardless of frame time and without any
                    // bounds check; the stick code above pulls the cursor back if it leaves the
                    // screen.
                    cursorPosition.Y += 4;
                }
                else if (currentKBState.IsKeyDown(Keys.Up))
                {
                    cursorPosition.Y -= 4;
                }

                if (currentKBState.IsKeyDown(Keys.Left))
                {
                    cursorPosition.X -= 4;
                }
                else if (currentKBState.IsKeyDown(Keys.Right))
                {
                    cursorPosition.X += 4;
                }
                #endregion

                // The 10x10 selector follows the cursor. It is the hit-test box for every palette
                // rectangle and the probe square drawn by IssueOcclusionQuery.
                cursorSelector.Width = 10;
                cursorSelector.Height = 10;
                cursorSelector.Y = (int)cursorPosition.Y;
                cursorSelector.X = (int)cursorPosition.X;
                
                // A new press of R, or the right trigger leaving 0. The trigger edge means a
                // trigger held down does not repeat.
                if (currentKBState.IsKeyDown(Keys.R) && lastKBState.IsKeyUp(Keys.R) ||
                    currentGPState.Triggers.Right > 0 && lastGPState.Triggers.Right == 0)
                {
                    // In the full game, the current egg is stored first: appended if it is past
                    // the end, otherwise its stored fields are replaced.
                    if (!Guide.IsTrialMode && !hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                        && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                    {
                        if (eggList.Count - 1 < currentEgg) //Create new object if we exceed the list
                        {
                            SavableEgg egg = new SavableEgg();
                            egg.Brushing = brushesData;
                            egg.EggColor = setColor;
                            egg.Stickers = stickers;
                            eggList.Add(egg); 
                        }
                        //OTHERWISE SET THE CURRNET ONE
                        else
                        {
                            SavableEgg egg = eggList[currentEgg];
                            egg.Brushing = brushesData;
                            egg.EggColor = setColor;
                            egg.Stickers = stickers;
                        }
                        // The next egg is entered if the current one has any strokes, stickers or
                        // a non-white fill, or if it is not the last in the list. A blank last egg
                        // stays put and the message is shown.
                        if (brushesData.Count != 0 || stickers.Count != 0 || setColor != Color.White || currentEgg < eggList.Count - 1)
                        {
                            //INCREASE THE CURRENTLY EDITED EGG
                            currentEgg++;
                            //CHANGE TO THE NEW EGG
                            if (eggList.Count - 1 < currentEgg)
                            {
                                // Stepping past the end appends a blank egg with new lists. For
                                // example, with Count 1 and currentEgg now 1, the new blank egg
                                // becomes entry 1 and is loaded straight away.
                                SavableEgg egg = new SavableEgg();
                                brushesData = new List<BrushData>();
                                stickers = new List<Sticker>();
                                egg.Brushing = brushesData;
                                egg.EggColor = Color.White;
                                egg.Stickers = stickers;
                                eggList.Add(egg);
                                SavableEgg setegg = eggList[currentEgg];
                                brushesData = setegg.Brushing;
                                setColor = setegg.EggColor;
                                eggColor = setegg.EggColor;
                                stickers = setegg.Stickers;
                            }
                            //OTHERWISE SET THE CURRNET ONE
                            else
                            {
                                // The egg already exists, so its stored fields become the editing
                                // state; eggColor is set too, so the fill shows at once.
                                SavableEgg egg = eggList[currentEgg];
                                brushesData = egg.Brushing;
                                setColor = egg.EggColor;
                                eggColor = egg.EggColor;
                                stickers = egg.Stickers;
                            }
                        }
                        else {/*EGG IS ALREADY EMPTY AND IS THE LAST ONE, TELL USER*/ShowMessage("Hey! Decorate this egg first!",3); }
                    }
                    else if (Guide.IsTrialMode && !hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                    {
                        // In trial mode the right trigger opens the marketplace instead of moving
                        // to the next egg.
                        try { Guide.ShowMarketplace(indx); }
                        catch { ShowMessage("Sign into Xbox Live to buy this game!", 3); }
                    }
                }
                
                //DECREASE

                if (currentKBState.IsKeyDown(Keys.L) && lastKBState.IsKeyUp(Keys.L) ||
                    (currentGPState.Triggers.Left > 0 && lastGPState.Triggers.Left == 0))
                {
                    // Previous egg is allowed in trial mode too; only a tool run blocks it.
                    if (!hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                        && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                    {
                        if (eggList.Count - 1 < currentEgg) //Create new object if we exceed the list
                        {
                            SavableEgg egg = new SavableEgg();
                            brushesData = new List<BrushData>();
                            stickers = new List<Sticker>();
                            egg.Brushing = brushesData;
                            egg.EggColor = Color.White;
                            egg.Stickers = stickers;
                            eggList.Add(egg);
                        }
                        //OTHERWISE SET THE CURRNET ONE
                        else
                        {
                            SavableEgg egg = eggList[currentEgg];
                            egg.Brushing = brushesData;
                            egg.EggColor = setColor;
                            egg.Stickers = stickers;
                        }
                        // At egg 0 the index stays at 0, and the same egg is simply reloaded.
                        if (currentEgg != 0)
                        {
                            //DECREASE THE CURRENTLY EDITED EGG
                            currentEgg -= 1;
                        }
                        //CHANGE TO THE NEW EGG
                        if (eggList.Count - 1 < currentEgg)
                        {
                            SavableEgg egg = new SavableEgg();
                            brushesData = new List<BrushData>();
                            stickers = new List<Sticker>();
                            egg.Brushing = brushesData;
                            egg.EggColor = Color.White;
                            egg.Stickers = stickers;
                            eggList.Add(egg);
                            SavableEgg setegg = eggList[currentEgg];
                            brushesData = setegg.Brushing;
                            setColor = setegg.EggColor;
                            eggColor = setegg.EggColor;
                            stickers = setegg.Stickers;
                        }
                        //OTHERWISE SET THE CURRNET ONE
                        else
                        {
                            // Loads the egg at the new index into the editing fields, replacing
                            // what was being edited.
                            SavableEgg egg = eggList[currentEgg];
                            brushesData = egg.Brushing;
                            setColor = egg.EggColor;
                            eggColor = egg.EggColor;
                            stickers = egg.Stickers;
                        }     
                    }
                }

                #endregion

                #region COLOR MODE FUNCTIONS

                // Bucket mode: hovering a swatch eases eggColor 5% of the gap per frame toward it;
                // after 20 frames about 36% of the gap remains (0.95^20 ≈ 0.36). A new A press
                // commits the swatch to setColor.
                if (brushMode == BrushMode.Bucket)
                {
                    ClearScales();
                    bucket_scale = highlight_scale;
                    if (cursorSelector.Intersects(red_color))
                    {
                        // Hovering any swatch other than black clears colorset, so the next black
                        // hover primes SwitchColors again from the current tint.
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, new Color(255, 61, 61), 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(255, 61, 61);
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(yellow_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, Color.Yellow, 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = Color.Yellow;
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(green_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, new Color(0, 255, 12), 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(0, 255, 12);
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(aqua_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, new Color(0, 242, 255), 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(0, 242, 255);
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(blue_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, new Color(81, 81, 255), 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(81, 81, 255);
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(pink_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, new Color(242, 0, 255), 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(242, 0, 255);
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(white_color))
                    {
                        colorset = false;
                        eggColor = Color.Lerp(eggColor, Color.White, 0.05f);
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = Color.White;
                            bucket_fill.Play();
                        }
                    }
                    else if (cursorSelector.Intersects(black_color))
                    {
                        if (!colorset)
                        {
                            setfirstcolor = false;
                            colorset = true;
                        }
                        // The dark-gray swatch uses SwitchColors, a linear blend over about 20
                        // frames, instead of the 5% easing of the other swatches.
                        eggColor = SwitchColors(eggColor, new Color(51, 51, 51));
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && 
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            setColor = new Color(51, 51, 51);
                            bucket_fill.Play();
                        }
                    }
                    else
                    {
                        // Away from the swatches the egg returns to setColor. A committed dark
                        // gray keeps going through SwitchColors, which returns the target directly
                        // once its blend amount passes 1.
                        if (setColor == new Color(51, 51, 51))
                        {
                            if (!colorset)
                            {
                                setfirstcolor = false;
                                colorset = true;
                            }
                            eggColor = SwitchColors(eggColor, new Color(51, 51, 51));
                        }
                        else if (eggColor != setColor)
                        {
                            eggColor = Color.Lerp(eggColor,
                                setColor, 0.05f);
                        }
                        // Resetting colorint here also resets the laser glow amount.
                        colorint = 0;
                    }
                    // P switches to Paint from the keyboard without the palette button.
                    if (currentKBState.IsKeyDown(Keys.P))
                    {
                        brushMode = BrushMode.Paint;
                    }
                }
                else if (brushMode == BrushMode.Paint)
                {
                    // Paint mode: hover eases painteggColor 5% per frame toward the swatch. Here A
                    // held, not just a new press, commits paintsetColor, and B returns to Bucket.
                    ClearScales();
                    brush_scale = highlight_scale;
                    if (cursorSelector.Intersects(red_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, Color.Red, 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = Color.Red;
                        }
                    }
                    else if (cursorSelector.Intersects(yellow_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, Color.Yellow, 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = Color.Yellow;
                        }
                    }
                    else if (cursorSelector.Intersects(green_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, new Color(0, 255, 12), 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = new Color(0, 255, 12);
                        }
                    }
                    else if (cursorSelector.Intersects(aqua_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, new Color(0, 242, 255), 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = new Color(0, 242, 255);
                        }
                    }
                    else if (cursorSelector.Intersects(blue_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, new Color(0, 12, 255), 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = new Color(0, 12, 255);
                        }
                    }
                    else if (cursorSelector.Intersects(pink_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, new Color(242, 0, 255), 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = new Color(242, 0, 255);
                        }
                    }
                    else if (cursorSelector.Intersects(white_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, Color.White, 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                         paintsetColor = Color.White;
                        }
                    }
                    else if (cursorSelector.Intersects(black_color))
                    {
                        painteggColor = Color.Lerp(painteggColor, Color.Black, 0.05f);
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            paintsetColor = Color.Black;
                        }
                    }
                    else {        
                        painteggColor = Color.Lerp(painteggColor,
                                paintsetColor, 0.05f); }
                    if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                    {
                        brushMode = BrushMode.Bucket;
                    }

                    // While A is held over the egg, one stroke is added per frame in which the
                    // selector moved, so a drag leaves a trail and holding still does not stack
                    // strokes.
                    if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                    {
                        if (collisionCount > 0 && cursorSelector != lastCursorSelector)
                        {
                            BrushData bData = new BrushData();
                            bData.BrushColor = painteggColor;
                            bData.BrushPosition = cursorSelector;
                            brushesData.Add(bData);
                        }
                    }
                    // A new press without movement adds exactly one stroke, so a tap on the egg
                    // still paints. The two blocks never add two strokes in the same frame.
                    if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                    {
                        if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                        {
                            if (collisionCount > 0 && cursorSelector == lastCursorSelector)
                            {
                                BrushData bData = new BrushData();
                                bData.BrushColor = painteggColor;
                                bData.BrushPosition = cursorSelector;
                                brushesData.Add(bData);
                            }
                        }
                    }

                    if (currentKBState.IsKeyDown(Keys.Y) || currentGPState.IsButtonDown(Buttons.Y))
                    {
                        // Holding Y keeps undoing strokes at the repeatTimer rate, about one per
                        // 35 ms. A fresh press undoes one stroke at once. Both check Count first,
                        // so an empty list is left alone.
                        if ((GPrepeat.IsButtonDown(Buttons.Y) || KBrepeat.IsKeyDown(Keys.Y)) && brushesData.Count > 0 && repeatTimer == 0)
                        {
                            brushesData.Remove(brushesData.Last());
                        }
                        else if (lastGPState.IsButtonUp(Buttons.Y) && lastKBState.IsKeyUp(Keys.Y))
                        {
                            if (brushesData.Count > 0)
                            {
                                brushesData.Remove(brushesData.Last());
                            }
                        }
                    }
                    // Recorded only here, so after leaving Paint mode the comparison resumes
                    // against the last Paint-mode selector.
                    lastCursorSelector = cursorSelector;
                }
                else if (brushMode == BrushMode.Destroy)
                {
                    // Destroy mode: each active tool advances its own counter here, while Draw
                    // reads the counters to time sounds, the smash and the reset.
                    ClearScales();

                    #region HAMMER
                    if (hammer_active)
                    {
                        
                        // The counter runs from the start but is zeroed in the else branch until
                        // the hammer has arrived, so the swing timeline begins at arrival.
                        hammer_counter += gameTime.ElapsedGameTime.Milliseconds;
                        rightside = Vector2.Lerp(rightside, hammer_pos, 0.1F);
                        if (rightside.X - hammer_pos.X < 1)
                        {
                            // Under 500 ms the angle creeps up and is damped. First frame: (0 +
                            // 0.03) × 0.95 = 0.0285.
                            if (hammer_counter < 500)
                            {
                                hammer_angle += 0.03f;
                                hammer_angle *= 0.95f;
                            }
                            else if (hammer_counter < 1200)
                            {
                                // From 500 to 1200 ms the swing accelerates the other way, with
                                // −0.07 per frame and growth of ×1.05. Draw raises
                                // hammer_eggsmashed inside the 1250–1300 ms window.
                                hammer_angle -= 0.07f;
                                hammer_angle *= 1.05f;
                            }
                            else if (hammer_counter < 1300)
                            {
                                // A small rebound (+0.02 per frame until 1300 ms, then −0.02 until
                                // 1416 ms); after that the angle holds.
                                hammer_angle += 0.02f;
                            }
                            else if (hammer_counter < 1416)
                            {
                                hammer_angle -= 0.02f;
                            }
                        }
                        else { hammer_counter = 0; }
                    }
                    #endregion

                    #region CHAINSAW
                    if (chainsaw_active)
                    {
                        // Counts up every frame; it is zeroed in the else branch until the saw
                        // reaches X 1100.
                        chainsaw_counter += gameTime.ElapsedGameTime.Milliseconds;
                        // Steps through four offsets, one per frame, and wraps back to case 1.
                        switch (shaker)
                        {
                            case 1:
                                shake = Vector2.UnitX; shaker++;
                                break;
                            case 2:
                                shake = Vector2.One; shaker++;
                                break;
                            case 3:
                                shake = Vector2.UnitY; shaker++;
                                break;
                            case 4:
                                shake = Vector2.Zero; shaker = 1;
                                break;
                        }
                        if (rightside.X - hammer_pos.X < 1)
                        {
                            // The engine sound starts once on arrival; Draw stops it when the egg
                            // is cut.
                            if (!chainsaw_played)
                            {
                                chainsaw_inst = chainsaw_sfx.CreateInstance(); chainsaw_inst.Play();
                                chainsaw_played = true;
                            }
                            // From 500 to 4500 ms the saw sinks 1 px per frame. Draw marks the egg
                            // cut in the 4500–4550 ms window.
                            if (chainsaw_counter >= 500 && chainsaw_counter < 4500)
                            {
                                rightside.Y += 1;
                            }
                            
                        }
                        else
                        {
                            // The target is 100 px above hammer_pos. Arrival is tested on X only,
                            // which this target shares with hammer_pos.
                            rightside = Vector2.Lerp(rightside, hammer_pos - new Vector2(0, 100), 0.1F);
                            chainsaw_counter = 0;
                            chainsaw_played = false;
                        }
                    }
                    #endregion

                    #region LASER
                    if (laser_active)
                    {

                        laser_counter += gameTime.ElapsedGameTime.Milliseconds;
                        if (rightside.X - hammer_pos.X < 1)
                        {
                            // Plasma and smoke are emitted every frame for the first 5500 ms after
                            // arrival; Draw fires the beam from 1500 ms and marks the egg
                            // destroyed after 6000 ms.
                            if (laser_counter < 5500)
                            {
                                plasmaps.AddParticles(where);
                                smoke.AddParticles(where);
                            }
                        }
                        else
                        {
                            rightside = Vector2.Lerp(rightside, hammer_pos, 0.1f);
                            laser_counter = 0;
                        }
                    }
                    #endregion

                    #region FLAMETHROWER
                    if (flame_active)
                    {

                        flame_counter += gameTime.ElapsedGameTime.Milliseconds;
                        // The flame counter is zeroed each frame until arrival, yet stays under
                        // 5500, so flame particles and the sound already start while the thrower
                        // is sliding in.
                        if (flame_counter < 5500)
                        {
                            if (!flame_played)
                            {
                                flame_inst = flame_sfx.CreateInstance(); flame_inst.Play();
                                flame_played = true;
                            }
                            flameps.AddParticles(where);
                            smoke.AddParticles(where);
                        }
                        // Arrival is the same X test as for the other tools. Until then
                        // flame_counter stays at 0, so Draw's 6000 ms smash time counts from
                        // arrival.
                        if (!(rightside.X - hammer_pos.X < 1))
                        {
                           
                            rightside = Vector2.Lerp(rightside, hammer_pos, 0.1f);
                            flame_counter = 0;
                        }
                    }
                    #endregion

                    #region DECISION MAKING
                    // Tool choice and the back arrow respond only while no tool run or smash is in
                    // progress.
                    if (!hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                        && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                    {
                        if (cursorSelector.Intersects(back_rect))
                        {
                            back_scale = 1.1f;
                            // The back arrow takes A held; the tool icons below need a new press.
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                brushMode = BrushMode.Bucket;
                                select.Play();
                            }
                        }
                        // Trial mode does not block choosing chainsaw, laser or flamethrower here;
                        // Draw only tints them gray, and their runs end in a marketplace prompt.
                        if (cursorSelector.Intersects(hammer_rect))
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    hammer_active = true;
                                }
                            }
                        }
                        if (cursorSelector.Intersects(chainsaw_rect))
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    chainsaw_active = true;
                                }
                            }
                        }
                        if (cursorSelector.Intersects(laser_rect))
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    laser_active = true;
                                }
                            }
                        }
                        if (cursorSelector.Intersects(flame_rect))
                        {
                            if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    flame_active = true;
                                }
                            }
                        }
                    }
                    #endregion
                }
                else if (brushMode == BrushMode.Sticker)
                {
                    // Sticker mode: A on a slot picks that sticker up, B drops it, and A over the
                    // egg places it at the held position.
                    ClearScales();
                    // Back to Bucket needs a new A press here, unlike in Destroy mode.
                    if (cursorSelector.Intersects(back_rect))
                    {
                        back_scale = 1.1f;
                        if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                        {
                            if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                            {
                                brushMode = BrushMode.Bucket;
                                select.Play();
                            }
                        }
                    }
                    // Over the slot, a new A press picks the sticker up and B releases it. Picking
                    // up one slot does not clear the others.
                    if (cursorSelector.Intersects(s1_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s1 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s1 = false;
                            }
                        }
                    }
                    else
                    {
                        // Away from the slot, a new B press drops the held sticker.
                        if (s1)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s1 = false;
                                }
                            }
                        }
                        if (s1)
                        {
                            // For slot 1, placement tests A as held; slots 2 to 8 also require a
                            // new press.
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                // The sticker is stored only when the last occlusion result shows
                                // the cursor over the egg; after placement it is no longer held.
                                if (collisionCount > 0)
                                {
                                    Sticker st = new Sticker();
                                    st.StickerPos = s1_v;
                                    st.StickerTexture = StickerTex.One;
                                    stickers.Add(st);
                                    bucket_fill.Play();
                                    s1 = false;
                                }
                            }
                        }
                    }
                    // The held position is updated after the checks above, so a placement uses the
                    // position computed on the previous frame.
                    s1_v = new Vector2(cursorSelector.X - sticker1.Width + 10, cursorSelector.Y);
                    if (cursorSelector.Intersects(s2_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s2 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s2 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s2)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s2 = false;
                                }
                            }
                        }
                        if (s2)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s2_v;
                                        st.StickerTexture = StickerTex.Two;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s2 = false;
                                    }
                                }
                            }
                        }
                    }
                    // Each slot adds 10 px more than the one before (10, 20, ... 80) to its offset
                    // from the cursor.
                    s2_v = new Vector2(cursorSelector.X - sticker2.Width + 20, cursorSelector.Y);
                    if (cursorSelector.Intersects(s3_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s3 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s3 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s3)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s3 = false;
                                }
                            }
                        }
                        if (s3)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s3_v;
                                        st.StickerTexture = StickerTex.Three;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s3 = false;
                                    }
                                }
                            }
                        }
                    }
                    s3_v = new Vector2(cursorSelector.X - sticker3.Width + 30, cursorSelector.Y);
                    if (cursorSelector.Intersects(s4_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s4 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s4 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s4)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s4 = false;
                                }
                            }
                        }
                        if (s4)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s4_v;
                                        st.StickerTexture = StickerTex.Four;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s4 = false;
                                    }
                                }
                            }
                        }
                    }
                    s4_v = new Vector2(cursorSelector.X - sticker4.Width + 40, cursorSelector.Y);
                    if (cursorSelector.Intersects(s5_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s5 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s5 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s5)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s5 = false;
                                }
                            }
                        }
                        if (s5)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s5_v;
                                        st.StickerTexture = StickerTex.Five;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s5 = false;
                                    }
                                }
                            }
                        }
                    }
                    s5_v = new Vector2(cursorSelector.X - sticker5.Width + 50, cursorSelector.Y);
                    if (cursorSelector.Intersects(s6_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s6 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s6 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s6)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s6 = false;
                                }
                            }
                        }
                        if (s6)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s6_v;
                                        st.StickerTexture = StickerTex.Six;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s6 = false;
                                    }
                                }
                            }
                        }
                    }
                    s6_v = new Vector2(cursorSelector.X - sticker_icon.Width + 60, cursorSelector.Y);
                    if (cursorSelector.Intersects(s7_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s7 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s7 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s7)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s7 = false;
                                }
                            }
                        }
                        if (s7)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s7_v;
                                        st.StickerTexture = StickerTex.Seven;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s7 = false;
                                    }
                                }
                            }
                        }
                    }
                    s7_v = new Vector2(cursorSelector.X - bunneh1.Width + 70, cursorSelector.Y);
                    if (cursorSelector.Intersects(s8_rect))
                    {
                        if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) &&
                            (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                        {
                            s8 = true;
                        }
                        else if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                        {
                            if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                            {
                                s8 = false;
                            }
                        }
                    }
                    else
                    {
                        if (s8)
                        {
                            if (currentKBState.IsKeyDown(Keys.B) || currentGPState.IsButtonDown(Buttons.B))
                            {
                                if (lastKBState.IsKeyUp(Keys.B) && lastGPState.IsButtonUp(Buttons.B))
                                {
                                    s8 = false;
                                }
                            }
                        }
                        if (s8)
                        {
                            if (currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A))
                            {
                                if (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A))
                                {
                                    if (collisionCount > 0)
                                    {
                                        Sticker st = new Sticker();
                                        st.StickerPos = s8_v;
                                        st.StickerTexture = StickerTex.Eight;
                                        stickers.Add(st);
                                        bucket_fill.Play();
                                        s8 = false;
                                    }
                                }
                            }
                        }
                    }
                    s8_v = new Vector2(cursorSelector.X - eb1.Width + 80, cursorSelector.Y);
                    // A new Y press removes the last sticker; unlike stroke undo in Paint mode,
                    // holding Y does not repeat.
                    if ((currentKBState.IsKeyDown(Keys.Y) || currentGPState.IsButtonDown(Buttons.Y)))
                    {
                        if (lastGPState.IsButtonUp(Buttons.Y) && lastKBState.IsKeyUp(Keys.Y))
                        {
                            if (stickers.Count > 0)
                            {
                                stickers.Remove(stickers.Last());
                            }
                        }
                    }

                }
                // Runs in every Playing mode. With frames of 15 ms or more, highlight_scale climbs
                // by 0.005 per step for 20 steps (1.0 to 1.1) and then falls back over the next
                // 20.
                highlight_timer += gameTime.ElapsedGameTime.Milliseconds;
                if (highlight_counter < 20)
                {
                    if (highlight_timer >= 15)
                    {
                        highlight_scale += 0.005f;
                        highlight_timer = 0;
                        highlight_counter++;
                    }
                }
                else
                {
                    if (highlight_timer >= 15)
                    {
                        highlight_scale -= 0.005f;
                        highlight_timer = 0;
                        highlight_counter++;
                    }
                    // The counter wraps at 40, ending one full up-and-down cycle.
                    if (highlight_counter == 40) { highlight_counter = 0; }
                }
                if (!hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed
                    && !hammer_active && !chainsaw_active && !laser_active && !flame_active)
                {
                    // Mode buttons are only live in Bucket and Paint, and only while the selector
                    // is inside the palette panel.
                    if ((brushMode == BrushMode.Bucket || brushMode == BrushMode.Paint) && cursorSelector.Intersects(palete_pos))
                    {
                        // The button of the current mode is skipped, so it keeps its
                        // highlight_scale instead of the 1.1 hover scale.
                        if (cursorSelector.Intersects(bucket_rect) && brushMode != BrushMode.Bucket)
                        {
                            bucket_scale = 1.1f;
                            if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                            {
                                brushMode = BrushMode.Bucket;
                                select.Play();
                            }

                        }
                        else if (cursorSelector.Intersects(brush_rect) && brushMode != BrushMode.Paint)
                        {
                            brush_scale = 1.1f;
                            if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                            {
                                brushMode = BrushMode.Paint;
                                select.Play();
                            }
                        }
                        else if (cursorSelector.Intersects(destroy_rect) && brushMode != BrushMode.Destroy)
                        {
                            destroy_scale = 1.1f;
                            
                            if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                            {
                                brushMode = BrushMode.Destroy;
                                select.Play();
                            }
                        }
                        else if (cursorSelector.Intersects(sticker_rect) && brushMode != BrushMode.Sticker)
                        {
                            sticker_scale = 1.1f;
                            if ((currentKBState.IsKeyDown(Keys.A) || currentGPState.IsButtonDown(Buttons.A)) && (lastKBState.IsKeyUp(Keys.A) && lastGPState.IsButtonUp(Buttons.A)))
                            {
                                brushMode = BrushMode.Sticker;
                                select.Play();
                            }
                        }
                    }
                }
            }
            else if (gameState == GameState.Paused)
            {
                // Escape released while paused returns to Playing.
                if (currentKBState.IsKeyUp(Keys.Escape) && lastKBState.IsKeyDown(Keys.Escape))
                {
                    gameState = GameState.Playing;
                }
            }
            #endregion
            // Runs in every state; pulseColor is only drawn on the flame ash.
            UpdateColor();
            // Must come last: every edge test above compares against these, and moving this
            // earlier would turn each press into a held key.
            lastKBState = currentKBState;
            lastGPState = currentGPState;

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The stencil must be 0 before IssueOcclusionQuery writes the egg mask as 1, or marks
            // left from earlier would pass the probe.
            GraphicsDevice.Clear(ClearOptions.Stencil, Color.White, 0, 0);
            GraphicsDevice.Clear(Color.PeachPuff);
            // Set again by the laser and flame paths on the frames they draw the components.
            drawn = false;
            // Reads the result only when the GPU has finished, so collisionCount can stay at an
            // older value for several frames.
            if (queryActive && query.IsComplete)
            {
                collisionCount = query.PixelCount;
                queryActive = false;
            }
            // Issued in every game state, not only in Playing. It draws with color writes off, so
            // it leaves nothing visible. If the cursor square lies fully over the mask the count
            // is 100; half over gives 50.
            if (!queryActive)
            {
                IssueOcclusionQuery();
                queryActive = true;
            }
            
            // Message time is counted down here each frame, while the text itself is drawn only in
            // the Playing branch below.
            if (messageUp && StatusMessage != "")
            {
                if (sec_counter > 0)
                {
                    sec_counter -= gameTime.ElapsedGameTime.Milliseconds;
                }
                else { messageUp = false; StatusMessage = ""; }
            }
            if (gameState == GameState.Credits)
            {
                credit_timer += gameTime.ElapsedGameTime.Milliseconds;
                // Draw, not Update, leaves Credits: after 6000 ms of Credits drawing, the state
                // moves on to Intro.
                if (credit_timer < 6000)
                {
                    logoin = Color.Lerp(Color.Transparent, Color.White, logolerp);
                    if (logolerp <= 1f)
                    {
                        logolerp += 0.05f;
                    }
                    GraphicsDevice.Clear(Color.Black);
                    spriteBatch.Begin();
                    spriteBatch.Draw(mainlogo, new Vector2(0, 0), logoin);
                    spriteBatch.End();
                }
                else
                {
                    gameState = GameState.Intro;
                }
            }
            if (gameState == GameState.Intro)
            {
                GraphicsDevice.Clear(Color.Black);
                //DRAW THE COMPONENTS IF THEY ARE NOT DRAWN YET
                if (!drawn)
                {
                    // Intro shows a black screen plus whatever the components draw. drawn was
                    // cleared above, so this always runs.
                    base.Draw(gameTime);
                }
            }

            if (gameState == GameState.GameMenu)
            {
                spriteBatch.Begin();
                spriteBatch.DrawString(gameFont, "Get Started", new Vector2(275, 300), menuColors[0]);
                spriteBatch.DrawString(gameFont, "View my Basket", new Vector2(275, 350), menuColors[1]);
                spriteBatch.DrawString(gameFont, "Options", new Vector2(275, 400), menuColors[2]);
                spriteBatch.DrawString(gameFont, "Credits", new Vector2(275, 450), menuColors[3]);
                spriteBatch.End();
            }
            
            if (gameState == GameState.Playing)
            {
                
                // Layer order: background, egg, stickers, strokes, then the ontop overlay, so
                // strokes cover stickers and the overlay covers both.
                spriteBatch.Begin();
                //BACKGROUD
                spriteBatch.Draw(gamebg, new Vector2(640, 360), new Rectangle(0, 0, 1280, 720),
                   Color.White, 0, new Vector2(640, 360), 1, SpriteEffects.None, 0);
                //EGG STUFF
                if (!hammer_eggsmashed && !chainsaw_eggsmashed && !laser_eggsmashed && !flame_eggsmashed)
                {
                    // While no smash is in progress, the egg is drawn with the easing eggColor,
                    // not setColor.
                    spriteBatch.Draw(egg, Vector2.Zero, eggColor);
                    for (int i = 0; i < stickers.Count; i++)
                    {
                        spriteBatch.Draw(getStickerTexture(stickers[i].StickerTexture), stickers[i].StickerPos, Color.White);
                    }
                    // Each stroke stretches whitebrush into the stored 10x10 selector rectangle,
                    // tinted with the stroke's color.
                    for (int i = 0; i < brushesData.Count; i++)
                    {
                        spriteBatch.Draw(whitebrush, brushesData[i].BrushPosition, brushesData[i].BrushColor);

                    }

                    //BUNNEH
                    spriteBatch.Draw(ontop, Vector2.Zero, Color.White);
                    
                    spriteBatch.Draw(speechbubble, new Vector2(70, 340), Color.White);
                    // Advances in every mode while the egg is intact, not only in Bucket, so time
                    // spent in Paint or Sticker moves the Bucket sequence on.
                    msg_timer += gameTime.ElapsedGameTime.Milliseconds;
                    // Bucket-mode speech bubbles follow msg_timer: 0 to 15 s, to 24 s, to 31 s, to
                    // 38 s and to 53 s each show one text. After that the controls list stays up.
                    // The timer is never reset.
                    if (brushMode == BrushMode.Bucket)
                    {
                        if (msg_timer < 15000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                // After more than 200 ms a random face from 0 to 2 is chosen (the
                                // upper bound 3 is exclusive). On other frames eb1 is drawn first
                                // and the chosen face on top of it.
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }

                            spriteBatch.Draw(cb1, new Vector2(75, 370), Color.White);
                        }
                        else if (msg_timer < 24000)
                        {
                            // The other character changes face every 150 ms and has four faces, 0
                            // to 3.
                            activeBunneh = 1;
                            if (activeBunneh == 1)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 150)
                                {
                                    bunnehFace = rndm.Next(0, 4);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(bunneh2, new Vector2(60, 125), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(bunneh3, new Vector2(60, 125), Color.White);
                                        break;
                                    case 3:
                                        spriteBatch.Draw(bunneh4, new Vector2(60, 125), Color.White);
                                        break;
                                }
                            }

                            spriteBatch.Draw(fb1, new Vector2(75, 370), Color.White);
                        }

                        else if (msg_timer < 31000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }

                            spriteBatch.Draw(cb2, new Vector2(75, 370), Color.White);
                        }
                        else if (msg_timer < 38000)
                        {
                            activeBunneh = 1;
                            if (activeBunneh == 1)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 150)
                                {
                                    bunnehFace = rndm.Next(0, 4);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(bunneh2, new Vector2(60, 125), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(bunneh3, new Vector2(60, 125), Color.White);
                                        break;
                                    case 3:
                                        spriteBatch.Draw(bunneh4, new Vector2(60, 125), Color.White);
                                        break;
                                }
                            }

                            spriteBatch.Draw(fb2, new Vector2(75, 370), Color.White);
                        }
                        else if (msg_timer < 53000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }

                            spriteBatch.Draw(cb_directions, new Vector2(75, 370), Color.White);
                        }
                        else
                        {
                            // After 53 s the bubble shows the control list for good; the X label
                            // reads "Unlock Full Game" or "Save Eggs" according to trial mode.
                            spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);

                            spriteBatch.Draw(abutton, new Rectangle(100, 370, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Select Color/Tool", new Vector2(145, 375), Color.White);


                            spriteBatch.Draw(xbutton, new Rectangle(100, 410, 35, 35), Color.White);
                            if (Guide.IsTrialMode)
                            {
                                spriteBatch.DrawString(bubbleFont, "Unlock Full Game", new Vector2(145, 415), Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(bubbleFont, "Save Eggs", new Vector2(145, 415), Color.White);
                            }


                            spriteBatch.Draw(lt, new Rectangle(100, 460, (rt.Width / 3), (rt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Previous Egg", new Vector2(145, 480), Color.White);


                            spriteBatch.Draw(rt, new Rectangle(100, 530, (lt.Width / 3), (lt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Next Egg", new Vector2(145, 540), Color.White);

                            spriteBatch.Draw(ybutton, new Rectangle(100, 590, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Undo Paint/Sticker", new Vector2(145, 595), Color.White);
                        }
                    }
                    else if (brushMode == BrushMode.Paint)
                    {
                        // Paint help shows for the first 10 s of accumulated Paint time, then the
                        // control list.
                        msg_timerp += gameTime.ElapsedGameTime.Milliseconds;
                        if (msg_timerp < 10000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }


                            spriteBatch.Draw(cb_paint, new Vector2(75, 370), Color.White);
                        }
                        else 
                        {
                            spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);

                            spriteBatch.Draw(abutton, new Rectangle(100, 370, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Select Color/Tool", new Vector2(145, 375), Color.White);


                            spriteBatch.Draw(xbutton, new Rectangle(100, 410, 35, 35), Color.White);

                            if (Guide.IsTrialMode)
                            {
                                spriteBatch.DrawString(bubbleFont, "Unlock Full Game", new Vector2(145, 415), Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(bubbleFont, "Save Eggs", new Vector2(145, 415), Color.White);
                            }


                            spriteBatch.Draw(lt, new Rectangle(100, 460, (rt.Width / 3), (rt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Previous Egg", new Vector2(145, 480), Color.White);


                            spriteBatch.Draw(rt, new Rectangle(100, 530, (lt.Width / 3), (lt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Next Egg", new Vector2(145, 540), Color.White);

                            spriteBatch.Draw(ybutton, new Rectangle(100, 590, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Undo Paint/Sticker", new Vector2(145, 595), Color.White);
                        }
                    }
                    else if (brushMode == BrushMode.Sticker)
                    {
                        // msg_timers is never advanced, so this branch depends on
                        // it staying under 10000.
                        if (msg_timers < 10000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);

                            spriteBatch.Draw(abutton, new Rectangle(100, 370, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Select Color/Tool", new Vector2(145, 375), Color.White);


                            spriteBatch.Draw(xbutton, new Rectangle(100, 410, 35, 35), Color.White);
                            if (Guide.IsTrialMode)
                            {
                                spriteBatch.DrawString(bubbleFont, "Unlock Full Game", new Vector2(145, 415), Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(bubbleFont, "Save Eggs", new Vector2(145, 415), Color.White);
                            }


                            spriteBatch.Draw(lt, new Rectangle(100, 460, (rt.Width / 3), (rt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Previous Egg", new Vector2(145, 480), Color.White);


                            spriteBatch.Draw(rt, new Rectangle(100, 530, (lt.Width / 3), (lt.Height / 3)), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Next Egg", new Vector2(145, 540), Color.White);

                            spriteBatch.Draw(ybutton, new Rectangle(100, 590, 35, 35), Color.White);
                            spriteBatch.DrawString(bubbleFont, "Undo Paint/Sticker", new Vector2(145, 595), Color.White);
                        }
                        // The sticker help text is drawn after, and so on top of, either branch
                        // above.
                        spriteBatch.Draw(cb_stickers, new Vector2(75, 370), Color.White);
                    }
                    else if (brushMode == BrushMode.Destroy)
                    {
                        // The first 6 s of Destroy show one character with cb_destroy, then the
                        // other with fb_destroy. The timer resets to 0 after each finished tool
                        // run.
                        bunneh_dest_timer += gameTime.ElapsedGameTime.Milliseconds;
                        if (bunneh_dest_timer < 6000)
                        {
                            activeBunneh = 0;
                            if (activeBunneh == 0)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                if (faceCounter > 200)
                                {
                                    bunnehFace = rndm.Next(0, 3);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(eb1, new Vector2(60, 140), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(eb2, new Vector2(60, 140), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(eb3, new Vector2(60, 140), Color.White);
                                        break;
                                }
                            }


                            spriteBatch.Draw(cb_destroy, new Vector2(75, 370), Color.White);
                        }
                        else
                        {
                            activeBunneh = 1;
                            if (activeBunneh == 1)
                            {
                                faceCounter += gameTime.ElapsedGameTime.Milliseconds;
                                // After 14 s no new face is chosen; the last chosen face keeps
                                // being drawn over bunneh1.
                                if (faceCounter > 150 && bunneh_dest_timer < 14000)
                                {
                                    bunnehFace = rndm.Next(0, 4);
                                    faceCounter = 0;
                                }
                                else { spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White); }
                                switch (bunnehFace)
                                {
                                    case 0:
                                        spriteBatch.Draw(bunneh1, new Vector2(60, 125), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.Draw(bunneh2, new Vector2(60, 125), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.Draw(bunneh3, new Vector2(60, 125), Color.White);
                                        break;
                                    case 3:
                                        spriteBatch.Draw(bunneh4, new Vector2(60, 125), Color.White);
                                        break;
                                }

                            }

                            spriteBatch.Draw(fb_destroy, new Vector2(75, 370), Color.White);
                        }
                    }

                    spriteBatch.Draw(palete, palete_pos, Color.White);
                    // Shown 1-based, so currentEgg 0 reads "Egg #1".
                    spriteBatch.DrawString(gameFont, "Decorating Egg #" + (currentEgg + 1) + "", new Vector2(1010, 600), Color.Black);
                    if (brushMode == BrushMode.Destroy)
                    {
                        spriteBatch.Draw(backarrow, new Vector2(1050, 465), null, Color.White, 0, Vector2.Zero, back_scale, SpriteEffects.None, 0);
                        
                        spriteBatch.Draw(hammer2, hammer_rect, Color.White);
                       
                        // Trial mode tints the three tools gray, although Update still lets them
                        // be chosen.
                        if (!Guide.IsTrialMode)
                        {
                            spriteBatch.Draw(chainsaw_icon, chainsaw_rect, Color.White);
                            spriteBatch.Draw(lasercannon, laser_rect, Color.White);
                            spriteBatch.Draw(flamethrower, flame_rect, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(chainsaw_icon, chainsaw_rect, Color.Gray);
                            spriteBatch.Draw(lasercannon, laser_rect, Color.Gray);
                            spriteBatch.Draw(flamethrower, flame_rect, Color.Gray);
                        }
                    }
                }
                else if (hammer_eggsmashed)
                {
                    // hammer_counter keeps rising in Update after the smash: the remains show
                    // until 3500 ms, fade until 4000 ms, and then the whole hammer state resets.
                    if (hammer_counter <= 3500)
                    {
                        spriteBatch.Draw(eggsmash, new Vector2(220, 420), setColor);
                    }
                    else if (hammer_counter < 4000)
                    {
                        fadeeggout = Color.Lerp(setColor, Color.Transparent, fadeoutint);
                        fadeoutint += 0.05f;
                        spriteBatch.Draw(eggsmash, new Vector2(220, 420), fadeeggout);
                    }
                    else
                    {
                        hammer_eggsmashed = false;
                        hammer_active = false;
                        hammer_angle = 0;
                        hammer_counter = 0;
                        fadeoutint = 0;
                        rightside = new Vector2(1280, 520);
                        brushMode = BrushMode.Bucket;
                        fadeeggout = Color.White;
                        // Clears the editing lists in place and sets the fill to white; eggColor
                        // then eases back to white through the Bucket branch.
                        ClearEgg();
                        bunneh_dest_timer = 0;
                    }
                }
                else if (chainsaw_eggsmashed)
                {
                    if (chainsaw_counter <= 8500)
                    {
                        // Runs once: the engine sound stops and the end sound plays, then the cut
                        // egg and yolk stay until 8500 ms.
                        if (!chainsaw_end_played)
                        {
                            chainsaw_inst.Stop();
                            chainsaw_end.Play();
                            chainsaw_end_played = true;
                        }
                        spriteBatch.Draw(cuteggs, new Vector2(180, 420), setColor);
                        spriteBatch.Draw(yolk, new Vector2(180, 420), Color.White);
                    }
                    else if (chainsaw_counter < 9000)
                    {
                        // Eases 10% of the gap per frame toward transparent; after about 30 frames
                        // the remains are nearly gone.
                        fadeeggout = Color.Lerp(fadeeggout, Color.Transparent, 0.1f);
                        spriteBatch.Draw(cuteggs, new Vector2(180, 420), fadeeggout);
                        spriteBatch.Draw(yolk, new Vector2(180, 420), fadeeggout);
                    }
                    else
                    {
                        chainsaw_eggsmashed = false;
                        chainsaw_active = false;
                        chainsaw_counter = 0;
                        chainsaw_end_played = false;
                        rightside = new Vector2(1280, 520);
                        brushMode = BrushMode.Bucket;
                        fadeeggout = Color.White;
                        ClearEgg();
                        bunneh_dest_timer = 0;
                        // After a chainsaw run in trial mode, the marketplace opens, or the
                        // sign-in message shows if the call throws.
                        if (Guide.IsTrialMode)
                        {
                            try { Guide.ShowMarketplace(indx); }
                            catch { ShowMessage("Sign into Xbox Live to buy this game!",3); }
                        }
                    }
                }
                else if (laser_eggsmashed)
                {
                    if (laser_counter <= 8500)
                    {
                        // Called every frame of this phase; laser_beam is the instance created
                        // when the laser fired.
                        laser_beam.Stop();
                        spriteBatch.Draw(egg, Vector2.Zero, setColor);
                        spriteBatch.Draw(laserhole, new Vector2(500, 250), setColor);
                    }
                    else if (laser_counter < 9000)
                    {
                        fadeeggout = Color.Lerp(fadeeggout, Color.Transparent, 0.1f);
                        spriteBatch.Draw(egg, Vector2.Zero, fadeeggout);
                        spriteBatch.Draw(laserhole, new Vector2(500, 250), fadeeggout);
                    }
                    else
                    {
                        // Clears every laser latch and colorint, so the next run charges its glow
                        // from zero.
                        colorint = 0;
                        laser_eggsmashed = false;
                        laser_active = false;
                        laser_beam_played = false;
                        laser_loud_played = false;
                        laser_shoot_played = false;
                        laser_counter = 0;
                        chargeup = Color.Transparent;
                        rightside = new Vector2(1280, 520);
                        brushMode = BrushMode.Bucket;
                        fadeeggout = Color.White;
                        ClearEgg();
                        bunneh_dest_timer = 0;
                    }
                }
                else if (flame_eggsmashed)
                {
                    if (flame_counter <= 11500)
                    {
                        spriteBatch.Draw(ash1, new Vector2(400, 450), Color.White);
                        // ash2 pulses through pulseColor's alpha over the steady ash1.
                        spriteBatch.Draw(ash2, new Vector2(400, 450), pulseColor);
                        flame_inst.Stop();
                    }
                    else if (flame_counter < 12000)
                    {
                        fadeeggout = Color.Lerp(fadeeggout, Color.Transparent, 0.1f);
                        spriteBatch.Draw(ash1, new Vector2(400, 450), fadeeggout);
                        spriteBatch.Draw(ash2, new Vector2(400, 450), fadeeggout);
                    }
                    else
                    {
                        flame_eggsmashed = false;
                        flame_active = false;
                        flame_counter = 0;
                        flame_played = false;
                        rightside = new Vector2(1280, 520);
                        brushMode = BrushMode.Bucket;
                        fadeeggout = Color.White;
                        ClearEgg();
                        bunneh_dest_timer = 0;
                        if (Guide.IsTrialMode)
                        {
                            try { Guide.ShowMarketplace(indx); }
                            catch { ShowMessage("Sign into Xbox Live to buy this game!", 3); }
                        }
                    }
                }

                // The tool icons sit where the hit rectangles of Update are; the brushcolor swatch
                // shows setColor in Bucket and paintsetColor in Paint.
                if (brushMode == BrushMode.Bucket || brushMode == BrushMode.Paint)
                {
                    spriteBatch.Draw(colors, new Vector2(987, 185), Color.White);

                    spriteBatch.Draw(bucket, new Vector2(1000, 375), null, Color.White, 0, Vector2.Zero, bucket_scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(hammer, new Vector2(1100, 375), null, Color.White, 0, Vector2.Zero, destroy_scale, SpriteEffects.None, 0);

                    spriteBatch.Draw(brushtool, new Vector2(1000, 465), null, Color.White, 0, Vector2.Zero, brush_scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(sticker_icon, new Vector2(1100, 465), null, Color.White, 0, Vector2.Zero, sticker_scale, SpriteEffects.None, 0);
                    if (brushMode == BrushMode.Bucket)
                    {
                        spriteBatch.Draw(brushcolor, new Rectangle(1070, 430, 40, 40), setColor);
                    }
                    else
                    {
                        spriteBatch.Draw(brushcolor, new Rectangle(1070, 430, 40, 40), paintsetColor);
                    }
                }
                else if (brushMode == BrushMode.Sticker)
                {
                    spriteBatch.Draw(backarrow, new Vector2(1050, 465), null, Color.White, 0, Vector2.Zero, back_scale, SpriteEffects.None, 0);
                    
                    // Slot icons are stretched into their 65x65 slots, while a held sticker is
                    // drawn at full texture size at its held position.
                    spriteBatch.Draw(sticker1, s1_rect, Color.White);
                    if (s1) { spriteBatch.Draw(sticker1, s1_v, Color.White); }


                    spriteBatch.Draw(sticker2, s2_rect, Color.White);
                    if (s2) { spriteBatch.Draw(sticker2, s2_v, Color.White); }

                    spriteBatch.Draw(sticker3, s3_rect, Color.White);
                    if (s3) { spriteBatch.Draw(sticker3, s3_v, Color.White); }

                    spriteBatch.Draw(sticker4, s4_rect, Color.White);
                    if (s4) { spriteBatch.Draw(sticker4, s4_v, Color.White); }

                    spriteBatch.Draw(sticker5, s5_rect, Color.White);
                    if (s5) { spriteBatch.Draw(sticker5, s5_v, Color.White); }

                    spriteBatch.Draw(sticker_icon, s6_rect, Color.White);
                    if (s6) { spriteBatch.Draw(sticker_icon, s6_v, Color.White); }

                    spriteBatch.Draw(bunneh1, s7_rect, Color.White);
                    if (s7) { spriteBatch.Draw(bunneh1, s7_v, Color.White); }

                    spriteBatch.Draw(eb1, s8_rect, Color.White);
                    if (s8) { spriteBatch.Draw(eb1, s8_v, Color.White); }
                }
                else if (brushMode == BrushMode.Destroy)
                {
                    if (hammer_active)
                    {
                        // Before the smash, the overlay darkens as fadeoutint climbs 0.05 per
                        // frame from 0.
                        if (!hammer_eggsmashed) { 
                        fadeout = Color.Lerp(Color.Transparent, Color.Black, fadeoutint);
                        fadeoutint += 0.05f;
                        spriteBatch.Draw(testtex, new Rectangle(0, 0, 1280, 720), fadeout);
                        // A 50 ms window: the sound plays once per pass, the smash flag is raised
                        // and fadeoutint restarts at 0 for the fade-back. Outside the window the
                        // sound latch is cleared.
                        if (hammer_counter > 1250 && hammer_counter < 1300)
                        {
                            if (!hammer_played)
                            {
                                hammer_played = true;
                                hammer_sfx.Play();
                            }
                            spriteBatch.Draw(hammersmash, new Vector2(420, 370), null, Color.White, -6.8119054f, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                            hammer_eggsmashed = true;
                            fadeout = Color.Black;
                            fadeeggout = setColor;
                            fadeoutint = 0;
                        }
                        else
                        {
                            hammer_played = false;
                        }
                        // Origin (413, 512) is the pivot that hammer_angle rotates the sprite
                        // about, placed at rightside.
                        spriteBatch.Draw(hammer2, rightside, null, Color.White, hammer_angle, new Vector2(413, 512), 1.0f, SpriteEffects.None, 0);
                        }
                        else {
                        // After the smash the overlay fades from black back to transparent, and
                        // the hammer fades with it.
                        fadeout = Color.Lerp(Color.Black, Color.Transparent, fadeoutint);
                        fadeoutint += 0.05f;
                        spriteBatch.Draw(testtex, new Rectangle(0, 0, 1280, 720), fadeout);

                        spriteBatch.Draw(hammer2, rightside, null, fadeout, hammer_angle, new Vector2(413, 512), 1.0f, SpriteEffects.None, 0);
                        }
                    }
                    if (chainsaw_active)
                    {
                        if (!chainsaw_eggsmashed)
                        {
                            // The overlay eases 20% per frame toward black, covering more than the
                            // 1280-wide screen.
                            fadeout = Color.Lerp(fadeout, Color.Black, 0.2f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 2280, 720), fadeout);
                            // The cut is marked within 4500–4550 ms; frames of 25 ms or less
                            // always land at least one frame inside that window.
                            if (chainsaw_counter > 4500 && chainsaw_counter < 4550)
                            {
                                chainsaw_eggsmashed = true;
                                fadeout = Color.Black;
                                fadeeggout = setColor;
                            }
                            // The blade frame advances once per Draw frame, at the saw's position
                            // offset up and left.
                            switch (saw)
                        {
                            case 1:
                                spriteBatch.Draw(saw1, rightside - new Vector2(520, 320), Color.White);
                                saw++;
                                break;
                            case 2:
                                spriteBatch.Draw(saw2, rightside - new Vector2(520, 320), Color.White);
                                saw++;
                                break;
                            case 3:
                                spriteBatch.Draw(saw3, rightside - new Vector2(520, 320), Color.White);
                                saw = 1;
                                break;
                        }
                        
                            spriteBatch.Draw(chainsaw_base, rightside + shake, null, Color.White, 0, new Vector2(340, 375), 1.0f, SpriteEffects.None, 0);
                            // A fixed black vertical strip from X 470 to 670 is drawn over the
                            // saw.
                            spriteBatch.Draw(testtex, new Rectangle(470, 0, 200, 720), Color.Black);
                        }
                        else {
                            fadeout = Color.Lerp(fadeout, Color.Transparent, 0.1f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 1280, 720), fadeout);
                            spriteBatch.Draw(chainsaw_base, rightside, null, fadeout, hammer_angle, new Vector2(423, 522), 1.0f, SpriteEffects.None, 0);
                        }
                    }
                    if (laser_active)
                    {
                        if (!laser_eggsmashed)
                        {
                            // Same darkening as the chainsaw; the beam and the destruction are
                            // timed from laser_counter.
                            fadeout = Color.Lerp(fadeout, Color.Black, 0.2f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 2280, 720), fadeout);
                            
                            // Recoil offset, subtracted from the cannon position. During the beam
                            // it is (−10, −10), which moves the cannon 10 px right and down, to
                            // rightside + (140, 210).
                            Vector2 shooter = Vector2.Zero;
                            // From 1500 to 6000 ms the batch is closed, the components draw the
                            // plasma and smoke, and drawn is set so they are not drawn again this
                            // frame.
                            if (laser_counter > 1500 && laser_counter < 6000)
                            {
                                
                                spriteBatch.End();
                                base.Draw(gameTime);
                                drawn = true;
                                // Runs on the first beam frame only, because laser_shoot_played
                                // stays set until the run resets.
                                if (!laser_shoot_played)
                                {
                                    
                                    //IF USER IS USING FREE TRIAL TELL THEM TO BUY THE GAME IF THEY NOTICE THIS
                                    if (Guide.IsTrialMode)
                                    {
                                        // In trial mode the run is aborted at the moment of
                                        // firing: charging pauses, the marketplace opens and the
                                        // laser state resets while the mode stays on Destroy.
                                        laser_charge.Pause();
                                        try { Guide.ShowMarketplace(indx); }
                                        catch { ShowMessage("Sign into Xbox Live to buy this game!", 3); }
                                        
                                        colorint = 0;
                                        laser_eggsmashed = false;
                                        laser_active = false;
                                        laser_beam_played = false;
                                        laser_loud_played = false;
                                        laser_shoot_played = false;
                                        laser_counter = 0;
                                        chargeup = Color.Transparent;
                                        rightside = new Vector2(1280, 520);
                                        brushMode = BrushMode.Destroy;
                                        bunneh_dest_timer = 0;
                                    }
                                    //OTHERWISE, FIRE THE LASER
                                    else
                                    {
                                        // Full game: the charge sound stops, the shot sound plays
                                        // once and the loud beam instance starts; the destroyed
                                        // phase stops that instance.
                                        laser_charge.Stop();
                                        laser_shoot_sfx.Play();
                                        laser_shoot_played = true;
                                        laser_beam = laser_loud_sfx.CreateInstance(); laser_beam.Play();
                                        laser_loud_played = true;
                                    }
                                }
                                // The batch is reopened so the beam and cannon draw over the
                                // particles.
                                spriteBatch.Begin();
                                shooter = new Vector2(-10, -10);
                                spriteBatch.Draw(laserbeam, rightside - new Vector2(670, 350), Color.White);
                            }
                            else if (laser_counter > 6000)
                            {
                                // Past 6000 ms the egg is marked destroyed; fadeeggout starts from
                                // the committed fill color.
                                laser_eggsmashed = true;
                                fadeout = Color.Black;
                                fadeeggout = setColor;
                            }
                            
                            // The charge sound starts once per run, and not while the Guide
                            // overlay is visible.
                            if (!laser_beam_played && !Guide.IsVisible)
                            {
                                laser_charge = laser_beam_sfx.CreateInstance(); laser_charge.Play();
                                laser_beam_played = true;
                            }

                            
                            // The glow fades in as colorint rises 0.005 per frame.
                            chargeup = Color.Lerp(Color.Transparent, Color.White, colorint);
                            colorint += 0.005f;

                            spriteBatch.Draw(chargeupglow, rightside - new Vector2(330, 210), chargeup);
                            spriteBatch.Draw(lasercannon, rightside - new Vector2(-130, -200) - shooter, null, Color.White, 0, new Vector2(340,375), 1.0f, SpriteEffects.None, 0);
                        }
                        else
                        {
                            // drawn is cleared so the components are drawn once more at the end of
                            // the Playing branch.
                            drawn = false;
                            fadeout = Color.Lerp(fadeout, Color.Transparent, 0.1f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 1280, 720), fadeout);
                        }
                    }
                    if (flame_active)
                    {

                        if (!flame_eggsmashed)
                        {
                            // The flame run draws the components every frame of its run, under the
                            // fire sprite.
                            fadeout = Color.Lerp(fadeout, Color.Black, 0.2f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 2280, 720), fadeout);

                            spriteBatch.End();
                            base.Draw(gameTime);
                            drawn = true;
                            spriteBatch.Begin();                            
                            // Each fire image shows for two frames: cases 1–2 show fa1, 3–4 fa2
                            // and 5–6 fa3, then the cycle wraps back to 1.
                            switch (flame)
                            {
                                case 1:
                                    spriteBatch.Draw(fa1, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame++;
                                    break;
                                case 2:
                                    spriteBatch.Draw(fa1, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame++;
                                    break;
                                case 3:
                                    spriteBatch.Draw(fa2, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame++;
                                    break;
                                case 4:
                                    spriteBatch.Draw(fa2, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame++;
                                    break;
                                case 5:
                                    spriteBatch.Draw(fa3, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame++;
                                    break;
                                case 6:
                                    spriteBatch.Draw(fa3, rightside - new Vector2(550, 370), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                    flame = 1;
                                    break;
                            }
                            // The egg is marked burned 6000 ms after arrival, since Update keeps
                            // flame_counter at 0 until then.
                            if (flame_counter > 6000)
                            {
                                flame_eggsmashed = true;
                                fadeout = Color.Black;
                                fadeeggout = setColor;
                            }

                            drawn = true;
                            spriteBatch.Draw(flamethrower, rightside - new Vector2(-180, -200), null, Color.White, 0, new Vector2(340, 375), 1.0f, SpriteEffects.None, 0);
                        }
                        else
                        {
                            drawn = false;
                            fadeout = Color.Lerp(fadeout, Color.Transparent, 0.1f);
                            spriteBatch.Draw(testtex, new Rectangle(0, 0, 1280, 720), fadeout);
                        }
                    }
                }
                // sec_counter has already been counted down at the top of Draw; this only shows or
                // clears the text.
                if (messageUp && StatusMessage != "")
                {
                    if (sec_counter > 0)
                    {
                        spriteBatch.DrawString(bubbleFont, StatusMessage, new Vector2(70, 90), Color.Black);
                    }
                    else
                    {
                        messageUp = false;
                        StatusMessage = "";
                    }
                }
                // The hand is drawn last, so it stays on top of every panel and overlay.
                spriteBatch.Draw(hand, cursorPosition, Color.White);
                spriteBatch.End();
                // Draws the components once if neither the laser nor the flame path already did.
                if (!drawn) { base.Draw(gameTime); }
            }
            else if (gameState == GameState.Paused)
            {
                // An empty batch: the paused screen is just the PeachPuff clear.
                spriteBatch.Begin();
                spriteBatch.End();
            }
            
        }
        #region SONG EVENTS

        /// <summary>
        /// Handles ActiveSongChanged. The loop starts, with repeat on, only when the player has
        /// stopped, that is, after the main song has ended.
        /// </summary>
        private void PlayBunnehLoop(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.Play(bunneh_loop);
                MediaPlayer.IsRepeating = true;
            }
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Clears the current strokes and stickers in place and resets the fill to white; eggColor
        /// is left to ease back through the Bucket branch.
        /// </summary>
        private void ClearEgg()
        {
            stickers.Clear();
            brushesData.Clear();
            setColor = Color.White;
        }
        /// <summary>
        /// Moves opac up by 0.04 and down by 0.05 per call between about 0 and 1, giving a
        /// repeating alpha pulse. opacFalling holds the current direction.
        /// </summary>
        private void UpdateColor()
        {
            
            // Rises 0.04 per call while not falling; after reaching 1 it turns around and falls
            // 0.05 per call until 0, then rises again.
            if (opac < 1.0f && opacFalling == false)
            {
                opac += 0.04f;
            }
            else if (opac > 0 && opacFalling == true)
            {
                opac -= 0.05f;
            }
            else if (opac >= 1) { opacFalling = true; opac -= 0.04f; }
            else if (opac <= 0) { opacFalling = false; opac += 0.04f; }
            // Only the alpha changes; RGB stays white, so ash2 keeps its own colors and just
            // pulses in opacity.
            pulseColor = new Color(1.0f, 1.0f, 1.0f, opac);
        }

        /// <summary>
        /// Returns a float in [min, max). For example, min 2, max 5 and a draw of 0.5 give 3.5.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
        void IssueOcclusionQuery()
        {
            //SETUP COLLISION TEST USING STENCIL
            // First pass: every drawn pixel of the egg mask writes stencil value 1. The alpha test
            // keeps the transparent mask areas out of the stencil.
            spriteBatch.Begin(SpriteSortMode.Deferred, noColorWrite, null, maskStencil, null, alphaTest);
            // Drawn at the origin, the mask lines up with the egg texture, which is also drawn at
            // the origin.
            spriteBatch.Draw(eggcollision, new Vector2(0, 0), Color.White);
            spriteBatch.End();
            //RENDER OCCLUSION QUERY
            query.Begin();
            // Second pass: the cursor square is stretched over cursorSelector with the probe
            // stencil and no alpha test, so every covered pixel over the mask is counted, whatever
            // the brush's alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, noColorWrite, null, probeStencil, null);
            spriteBatch.Draw(whitebrush, cursorSelector, Color.White);
            spriteBatch.End();
            // The count becomes readable once IsComplete is true, which Draw checks on later
            // frames.
            query.End();
        }

        /// <summary>
        /// Called at the top of each mode branch, before hover or highlight raises one scale.
        /// </summary>
        private void ClearScales()
        {
            bucket_scale = 1.0f;
            brush_scale = 1.0f;
            destroy_scale = 1.0f;
            sticker_scale = 1.0f;
            back_scale = 1.0f;
        }
        /// <summary>
        /// Maps a stored sticker kind to its texture. Values outside the eight cases fall back to
        /// sticker_icon rather than throwing.
        /// </summary>
        private Texture2D getStickerTexture(StickerTex stick)
        {
            switch (stick)
            {
                case StickerTex.One: return sticker1;
                case StickerTex.Two: return sticker2;
                case StickerTex.Three: return sticker3;
                case StickerTex.Four: return sticker4;
                case StickerTex.Five: return sticker5;
                case StickerTex.Six: return sticker_icon;
                case StickerTex.Seven: return bunneh1;
                case StickerTex.Eight: return eb1;
                default: return sticker_icon;
            }
        }
        //MESSAGE
        public void ShowMessage(string msg, int seconds)
        {
            // Calling this every frame keeps the message up, because each call refills
            // sec_counter.
            StatusMessage = msg;
            messageUp = true;
            // Seconds become milliseconds for Draw's countdown; for example, 3 gives 3000 ms.
            sec_counter = seconds * 1000; //Convert to int (100% resolution) from seconds
        }

        /// <summary>
        /// Sets the text only. Without messageUp the text is not drawn, so an empty string clears
        /// it.
        /// </summary>
        public void SetMessage(string msg)
        {
            // Used by Update to clear the pause text once a pad is assigned.
            StatusMessage = msg;
        }

        //XBOX LIVE METHODS

        #region XBOX LIVE METHODS
        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // Only a sign-in on the controlling pad counts; Update handles the flag on its next
            // pass.
            if (e.Gamer.PlayerIndex == controllerIndex)
            {
                handleSignin = true;
            }
        }

        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        { 
            // Sign-out on the controlling pad only resets the index to egg 0; the editing lists
            // stay as they are.
            if (e.Gamer.PlayerIndex == controllerIndex)
            {
                currentEgg = 0;
            }
        }

        #endregion XBOX LIVE METHODS

        /// <summary>
        /// Blends linearly from the color captured on the first call after setfirstcolor was
        /// cleared to col2, 0.05 per call. After 10 calls the amount is 0.5, so white toward 51
        /// gives about 153 per channel.
        /// </summary>
        Color SwitchColors(Color col1, Color col2)
        {
            // Priming: the start color is captured once, so later calls keep blending from it even
            // though eggColor changes each frame.
            if (!setfirstcolor)
            {
                switchFrom = col1;
                switchAmount = 0;
                setfirstcolor = true;
            }
            Color c = Color.White;
            // About 21 calls, with amounts 0 to 1, return blended colors; after that col2 is
            // returned unchanged until the blend is primed again.
            if (switchAmount <= 1.0f)
            {
                c = Color.Lerp(switchFrom,col2,switchAmount);
                switchAmount += 0.05f;
                return c;
            }
            else
            {
                return col2;
            }   
        }
        #endregion METHODS
    }
}
