/*
 * Runs one playable stage scene. LoadContent builds the camera, managers, tree border, background
 * model, start and goal markers, message objects and the stage layout read from CSV files. Update
 * then advances every object and drives a state machine kept in the shared GameData singleton.
 * HandleInput moves a clamped cursor, switches the single directional light between four preset
 * directions and places direction arrows from a two-slot pool in rotation. Draw renders the 3D
 * world through one BasicEffect, then the 2D tasks in a sprite batch, then the stage timer.
 * Overlay tasks flagged IsKill are collected during Update and removed at the start of the next
 * Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Belsatia
{
    /// <summary>
    /// Scene for the main game screen. It owns every per-stage object, and it reads and writes
    /// GameData.Instance.GameState, so the other scenes it opens (pause, game over, result)
    /// communicate with it through that shared state rather than through direct calls.
    /// </summary>
    class SceneGameBack : SceneBase
    {
        /// <summary>
        /// 2D overlay tasks drawn with the sprite batch: the frame, the start window, the light
        /// indicator and any message object added by the state machine. They are drawn in list
        /// order, with sorting left to the sprite batch.
        /// </summary>
        private List<ObjectTask> m_objectTaskList;
        /// <summary>
        /// Tasks found with IsKill set during the Update loop. They are parked here because
        /// removing items from m_objectTaskList inside its foreach would throw; DeleteTask empties
        /// this list at the start of the following Update.
        /// </summary>
        private List<ObjectTask> m_deleteObjectTaskList;

        /// <summary>
        /// Managers created through static factories and disposed of with static Release calls in
        /// UnloadContent, so each scene instance must pair LoadContent with UnloadContent.
        /// </summary>
        private ActorManager m_actorManager;
        private MapObjectManager m_mapObjectManager;
        private HitManager m_hitManager;

        /// <summary>
        /// Ground model for the current stage. It is updated and drawn on its own, outside
        /// m_mapObjectManager.
        /// </summary>
        private MapObjectBase m_mapBackGround;
        /// <summary>
        /// Start marker placed on the player's cell by ReadStageSheet. HandleInput flags it for
        /// removal and sets this field to null when the game leaves GameState_Init.
        /// </summary>
        private MapObject_Start m_mapStart;
        /// <summary>
        /// Goal marker placed on the crystal cell by ReadStageSheet. It is released the same way as
        /// m_mapStart when play begins.
        /// </summary>
        private MapObject_Goal m_mapGoal;

        /// <summary>
        /// Overlay showing the current light direction. HandleInput calls ChangeLightPos on it
        /// whenever the player picks a new direction.
        /// </summary>
        private LightObjectTask m_lightObjectTask;

        /// <summary>
        /// Start prompt shown while GameState is GameState_Init. HandleInput finds it in
        /// m_objectTaskList and kills it when start is pressed.
        /// </summary>
        private GameStartMassage m_startWindowTask;
        /// <summary>
        /// Message objects loaded once, then added to m_objectTaskList only when their state is
        /// reached. The start object's IsKill is polled to move from GameState_StandByWait to
        /// GameState_OnGame.
        /// </summary>
        private GameStartObject m_gameStartObject;
        private GameClearObject m_gameClearObject;
        private GameTimeUpObject m_gameTimeUpObject;
        private GameMissObject m_gameMissObject;

        /// <summary>
        /// Cursor the player moves. Its position is clamped to MAP_MIN_POS..MAP_MAX_POS after each
        /// input and becomes the placement point for arrows.
        /// </summary>
        private MapObject_Cursol m_cursol;
        /// <summary>
        /// Fixed pool of ARROW_DISP_MAX arrows. Placing a new arrow reuses the slot at
        /// m_nArrowIndex, so at most that many arrows exist at once.
        /// </summary>
        private MapObject_Arrow[] m_arrowTbl;
        /// <summary>
        /// Stage clock. It advances only in GameState_OnGame, and its value is copied to
        /// GameData.StageTime on clear.
        /// </summary>
        private GameStageTime m_stageTime;
        /// <summary>
        /// Next arrow slot to overwrite. It counts down from ARROW_DISP_MAX - 1 and wraps back to
        /// the top after reaching 0.
        /// </summary>
        private short m_nArrowIndex;

        /// <summary>
        /// Camera passed to every 3D Update and Draw call.
        /// </summary>
        private Camera m_camera;

        /// <summary>
        /// Shared effect for all 3D drawing. Its DirectionalLight0 direction is rewritten whenever
        /// the light direction changes, so every model lit through it follows the player's choice.
        /// </summary>
        private BasicEffect m_effect;

        /// <summary>
        /// State saved when the pause dialog opens. Update restores it once the dialog no longer
        /// has focus.
        /// </summary>
        private eGameState m_ePrevGameState;

        /// <summary>
        /// Timer updated every frame and set to 60 in LoadContent. Nothing else in this class reads
        /// it.
        /// </summary>
        private Time m_timer;

        /// <summary>
        /// Camera position. LoadContent passes this value and its negation to the Camera
        /// constructor.
        /// </summary>
        private static readonly Vector3 CAMERA_BASE_POS = new Vector3(0f, 190.3f, 110f);

        /// <summary>
        /// Height offset applied to the ground model's Y position.
        /// </summary>
        private static readonly float MAP_DIFF_Y = -10.0f;

        /// <summary>
        /// Inclusive bounds used to clamp the cursor. MAP_MIN_POS is also the world position of
        /// grid cell (0,0) in ReadStageSheet, and each further column or row adds Common.MAP_SIZE.
        /// </summary>
        private static readonly Vector2 MAP_MAX_POS = new Vector2(96.0f, 48.0f);
        private static readonly Vector2 MAP_MIN_POS = new Vector2(-96.0f, -64.0f);

        /// <summary>
        /// Edges of the inner tree line built in LoadContent. Top and bottom rows start at X = 104
        /// and step left by Common.MAP_SIZE; the side columns sit at X = ±104.
        /// </summary>
        private static readonly float MAP_WOOD_LINE_POS_MAX_Y = 56.0f;
        private static readonly float MAP_WOOD_LINE_POS_MIN_Y = -72.0f;
        private static readonly float MAP_WOOD_LINE_POS_MAX_X = 104.0f;
        private static readonly float MAP_WOOD_LINE_POS_MIN_X = -104.0f;

        /// <summary>
        /// Edges of the outer tree ring, used inside MAP_WOOD_OUT_LINE_POS.
        /// </summary>
        private static readonly float MAP_WOOD_POS_MAX_Y = 72.0f;
        private static readonly float MAP_WOOD_POS_MIN_Y = -88.0f;
        private static readonly float MAP_WOOD_POS_MAX_X = 124.0f;
        private static readonly float MAP_WOOD_POS_MIN_X = -120.0f;
        /// <summary>
        /// 38 outer-ring positions: 13 along Y = 72 and 13 along Y = -88, both from X = -144 to 144
        /// in steps of 24, then 6 at X = 124 and 6 at X = -120 from Y = 60 down to -60 in steps of
        /// 24. LoadContent creates one outline tree per entry.
        /// </summary>
        private static readonly Vector3[] MAP_WOOD_OUT_LINE_POS = new Vector3[] {
            new Vector3(-144.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-120.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-96.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-72.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-48.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-24.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(0.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(24.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(48.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(72.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(96.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(120.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(144.0f, MAP_WOOD_POS_MAX_Y, 0.0f),
            new Vector3(-144.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(-120.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(-96.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(-72.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(-48.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(-24.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(0.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(24.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(48.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(72.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(96.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(120.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(144.0f, MAP_WOOD_POS_MIN_Y, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, 60.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, 36.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, 12.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, -12.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, -36.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MAX_X, -60.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, 60.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, 36.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, 12.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, -12.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, -36.0f, 0.0f),
            new Vector3(MAP_WOOD_POS_MIN_X, -60.0f, 0.0f),
        };

        /// <summary>
        /// Size of the arrow pool, and the wrap value for m_nArrowIndex.
        /// </summary>
        private static readonly short ARROW_DISP_MAX = 2; // 矢印個数

        /// <summary>
        /// Four light vectors indexed by the integer value of eLightPosDirect. Index 0 is (0, 30,
        /// 300), 1 is (0, 30, -300), 2 is (500, 30, 0) and 3 is (-500, 30, 0). Their order must
        /// match the enum's numeric values, because LoadContent and HandleInput index this array
        /// with a cast.
        /// </summary>
        private static readonly short LIGHT_POS_Y = 30;
        private static readonly Vector3[] LIGHT_POS = new Vector3[] {
            new Vector3(0.0f, LIGHT_POS_Y, +300), new Vector3(0.0f, LIGHT_POS_Y, -300),
            new Vector3(+500, LIGHT_POS_Y, 0.0f), new Vector3(-500, LIGHT_POS_Y, 0.0f),
        };

        /// <summary>
        /// Sets up only the pieces that need no graphics device or content. Everything else is
        /// built in LoadContent.
        /// </summary>
        public SceneGameBack()
        {
            m_objectTaskList = new List<ObjectTask>();
            m_deleteObjectTaskList = new List<ObjectTask>();
            // The array holds nulls until LoadContent fills every slot, so Update, Draw or
            // HandleInput must not run before it.
            m_arrowTbl = new MapObject_Arrow[ARROW_DISP_MAX];
            // Starting at the last slot means the first arrow placed goes into index 1 and the
            // second into index 0.
            m_nArrowIndex = (short)(ARROW_DISP_MAX - 1);
            // Initial value only; HandleInput overwrites it before any restore from pause reads
            // it.
            m_ePrevGameState = eGameState.GameState_StandBy;
            m_stageTime = new GameStageTime();
        }

        // -------------------------------------------------------------------
        //! 初期化
        // -------------------------------------------------------------------
        public override void LoadContent()
        {
            // The camera takes the graphics device from the game manager, so this must run after
            // the device exists.
            m_camera = new Camera( CAMERA_BASE_POS, new Vector3(-CAMERA_BASE_POS.X, -CAMERA_BASE_POS.Y, -CAMERA_BASE_POS.Z), GameManagerRef.GraphicsDevice );

            // Resets shared game data before ReadStageSheet runs, so the light direction it loads
            // from CSV is not reset afterwards.
            GameData.Instance.ResetGameData();

            // Arrows register their hit tasks with this manager further down, so it has to exist
            // before that loop.
            m_hitManager = HitManager.CreateHitManager();

            // リソースの読み込み（手動で読み込む場合）
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // 3Dマネージャーの初期化処理
            m_actorManager = ActorManager.CreateActorManager();
            // Both managers are initialised with the scene's own ContentManager, which
            // UnloadContent unloads in one call.
            m_actorManager.Init(m_contentManager);

            m_mapObjectManager = MapObjectManager.CreateMapObjectManager();
            m_mapObjectManager.Init(m_contentManager);

            // ゲーム画面の背景設定
            ObjectTask gameFrame = new ObjectTask();
            // Background frame for the overlay. Its Depth of 1.0 is the value the BackToFront
            // sprite sort in Draw works from.
            gameFrame.Texture = m_contentManager.Load<Texture2D>("img/game/game_frame");
            gameFrame.Depth = 1.0f;
            m_objectTaskList.Add(gameFrame);

            // ゲーム開始文字
            m_startWindowTask = new GameStartMassage();
            m_startWindowTask.LoadContent(m_contentManager);
            // Only the start window goes into the overlay list now. The other message objects are
            // added later by Update's state machine.
            m_objectTaskList.Add(m_startWindowTask);

            // ゲームスタートオブジェクト
            m_gameStartObject = new GameStartObject();
            m_gameStartObject.LoadContent(m_contentManager);

            // ゲームクリアオブジェクト
            m_gameClearObject = new GameClearObject();
            m_gameClearObject.LoadContent(m_contentManager);

            // タイムアップオブジェクト
            m_gameTimeUpObject = new GameTimeUpObject();
            m_gameTimeUpObject.LoadContent(m_contentManager);

            // ゲームミスオブジェクト
            m_gameMissObject = new GameMissObject();
            m_gameMissObject.LoadContent(m_contentManager);

            // ステージ周辺の木
            for (short i = 0; i < MAP_WOOD_OUT_LINE_POS.Length; i++)
            {
                // One outline tree for each entry of MAP_WOOD_OUT_LINE_POS, so 38 are added.
                MapObject_WoodOutLine woodOut = new MapObject_WoodOutLine(GameManagerRef.GraphicsDevice);
                woodOut.WorldPos = MAP_WOOD_OUT_LINE_POS[i];
                m_mapObjectManager.Add(woodOut, eMapObjectId.MapObjectId_TreeOutLine);
            }
            // 27 pairs of trees along the inner top and bottom lines. For i = 0 they sit at (104,
            // 56) and (104, -72); each later pair is Common.MAP_SIZE further left.
            for (short i = 0; i < 27; i++)
            {
                MapObject_Wood03 wood_03 = new MapObject_Wood03(GameManagerRef.GraphicsDevice);
                wood_03.WorldPos = new Vector3(MAP_WOOD_LINE_POS_MAX_X - i * Common.MAP_SIZE, MAP_WOOD_LINE_POS_MAX_Y, 0.0f);
                m_mapObjectManager.Add(wood_03, eMapObjectId.MapObjectId_Tree03);

                wood_03 = new MapObject_Wood03(GameManagerRef.GraphicsDevice);
                // Of each pair, only the bottom-row tree gets a LoadContent call here.
                wood_03.LoadContent( m_contentManager );
                wood_03.WorldPos = new Vector3(MAP_WOOD_LINE_POS_MAX_X - i * Common.MAP_SIZE, MAP_WOOD_LINE_POS_MIN_Y, 0.0f);
                m_mapObjectManager.Add(wood_03, eMapObjectId.MapObjectId_Tree03);
                
            }
            // 15 pairs down the inner side lines. The (1 + i) factor skips the corner cells
            // already filled by the row loop: for i = 0 the right tree is at (104, 56 - MAP_SIZE)
            // and the left one at (-104, -72 + MAP_SIZE).
            for (short i = 0; i < 15; i++)
            {
                MapObject_Wood03 wood_03 = new MapObject_Wood03(GameManagerRef.GraphicsDevice);
                wood_03.WorldPos = new Vector3(MAP_WOOD_LINE_POS_MAX_X, MAP_WOOD_LINE_POS_MAX_Y - (1 + i) * Common.MAP_SIZE, 0.0f);
                m_mapObjectManager.Add(wood_03, eMapObjectId.MapObjectId_Tree03);

                wood_03 = new MapObject_Wood03(GameManagerRef.GraphicsDevice);
                wood_03.WorldPos = new Vector3(MAP_WOOD_LINE_POS_MIN_X, MAP_WOOD_LINE_POS_MIN_Y + (1 + i) * Common.MAP_SIZE, 0.0f);
                m_mapObjectManager.Add(wood_03, eMapObjectId.MapObjectId_Tree03);
                
            }

            // 背景
            string haikei = "";
            // Pairs or triples of stages share one ground model name. Stages 5 and 7 share one
            // model, and stages 6, 8 and 9 share another.
            switch (GameData.Instance.CurrentStage)
            {
                case eStageId.StageId_Stage01:
                case eStageId.StageId_Stage02:
                    haikei = "haikei01";
                    break;
                case eStageId.StageId_Stage03:
                case eStageId.StageId_Stage04:
                    haikei = "haikei02";
                    break;
                case eStageId.StageId_Stage05:
                case eStageId.StageId_Stage07:
                    haikei = "haikei03";
                    break;
                case eStageId.StageId_Stage06:
                case eStageId.StageId_Stage08:
                case eStageId.StageId_Stage09:
                    haikei = "haikei04";
                    break;
                default:
                    break;
            }
            {
                MapObject_Ground_Meadow ground = new MapObject_Ground_Meadow(GameManagerRef.GraphicsDevice);
                // The model is loaded through the scene's ContentManager and handed to the ground
                // object rather than loaded by the ground itself.
                Model groundModel = m_contentManager.Load<Model>("model/bg/" + haikei);
                ground.SetModelData(groundModel);
                // Z comes from the ground object's own Depth, and Y is lowered by MAP_DIFF_Y.
                ground.WorldPos = new Vector3(0.0f, MAP_DIFF_Y, ground.Depth);
                m_mapBackGround = ground;
            }
    
            // スタート
            m_mapStart = new MapObject_Start(GameManagerRef.GraphicsDevice);
            // Start and goal markers must be loaded before ReadStageSheet, which positions them
            // and adds them to the map manager.
            m_mapStart.LoadContent(m_contentManager);

            {   // ゴール
                m_mapGoal = new MapObject_Goal(GameManagerRef.GraphicsDevice);
                m_mapGoal.LoadContent(m_contentManager);
            }

            m_stageTime.LoadContent(m_contentManager);

            // ステージデーターの読み込み
            string stageSheetName = "stage" + ( ( (int)GameData.Instance.CurrentStage) + 1 ).ToString();
            // The sheet number is the stage enum value plus one. If CurrentStage has the value 2,
            // the name is "stage3" and the file read is "StageData/stage3.csv".
            ReadStageSheet( stageSheetName );

            // The cursor starts at the world origin, which lies inside the clamp range.
            m_cursol = new MapObject_Cursol(GameManagerRef.GraphicsDevice);
            m_cursol.LoadContent(m_contentManager);
            m_cursol.WorldPos = new Vector3(0.0f, 0.0f, 0.0f);

            // Each arrow's hit task is registered once here. Later placements only move and
            // redisplay the same arrow objects.
            for (short i = 0; i < ARROW_DISP_MAX; i++)
            {
                m_arrowTbl[i] = new MapObject_Arrow(GameManagerRef.GraphicsDevice);
                m_arrowTbl[i].LoadContent(m_contentManager);
                m_hitManager.AddHitTask(m_arrowTbl[i].CreateHitTask());
            }

            m_lightObjectTask = new LightObjectTask();
            m_lightObjectTask.LoadContent(m_contentManager);
            // Added after the start window, so it comes later in the overlay list.
            m_objectTaskList.Add(m_lightObjectTask);

            // ゲームの状態
            GameData.Instance.GameState = eGameState.GameState_Init;

            // Set up after ReadStageSheet because the light direction below depends on the value
            // that method loads into GameData.
            m_effect = new BasicEffect(GameManagerRef.GraphicsDevice);
            m_effect.DiffuseColor = Vector3.One;
            m_effect.AmbientLightColor = new Vector3(0.5f);
            m_effect.SpecularColor = new Vector3(0.2f);
            m_effect.SpecularPower = 5.0f;

            // In XNA, DirectionalLight0 returns the effect's light object, so changing the local
            // variable's properties changes the effect's lighting.
            DirectionalLight light = m_effect.DirectionalLight0;
            light.Enabled = true;
            light.DiffuseColor = Vector3.One;
            light.SpecularColor = new Vector3(0.3f);
            // The enum value indexes LIGHT_POS directly, so it must be 0 to 3.
            light.Direction = LIGHT_POS[ (int)GameData.Instance.LightDirect ];

            m_timer = new Time();
            m_timer.SetTimer( 60 );

            string bgmName = "";
            // Stages 1 to 3, 4 to 6 and 7 to 9 each share one background music track.
            switch (GameData.Instance.CurrentStage)
            {
                case eStageId.StageId_Stage01:
                case eStageId.StageId_Stage02:
                case eStageId.StageId_Stage03:
                    bgmName = Common.BGM_GAME_STAGE_01;
                    break;
                case eStageId.StageId_Stage04:
                case eStageId.StageId_Stage05:
                case eStageId.StageId_Stage06:
                    bgmName = Common.BGM_GAME_STAGE_02;
                    break;
                case eStageId.StageId_Stage07:
                case eStageId.StageId_Stage08:
                case eStageId.StageId_Stage09:
                    bgmName = Common.BGM_GAME_STAGE_03;
                    break;
                default:
                    break;
            }
            // The music starts as the last step of loading, after the state has been set to
            // GameState_Init.
            GameManagerRef.SoundManager.PlayBGM( bgmName );
        }

        // -------------------------------------------------------------------
        //! 後処理
        // -------------------------------------------------------------------
        public override void UnloadContent()
        {
            // Unloads every asset this scene loaded through its own ContentManager, then disposes
            // the effect it created.
            m_contentManager.Unload();
            m_effect.Dispose();

            // Drops the singleton managers, so the next scene instance creates fresh ones in its
            // own LoadContent.
            ActorManager.Release();
            MapObjectManager.Release();
            HitManager.Release();
        }

        // -------------------------------------------------------------------
        //! 状態更新
        // -------------------------------------------------------------------
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            // Per frame, the order is: camera, timer, pending deletions, object updates, state
            // transitions, and finally hit checks.
            base.Update(gameTime,otherScreenHasFocus);

            m_camera.Update();

            m_timer.Update();

            // Removes tasks flagged during the previous frame before the list is enumerated again.
            DeleteTask();

            // This relies on the numeric order of eGameState. Objects only move while the state is
            // at or below GameState_OnGameWait, so states ordered after it, such as GameState_MAX
            // set by the end cases, freeze the scene.
            if (GameData.Instance.GameState <= eGameState.GameState_OnGameWait)
            {
                foreach (var objectTask in m_objectTaskList)
                {
                    // Killed tasks are only recorded here, not removed, because changing the list
                    // inside its own foreach would throw InvalidOperationException.
                    objectTask.Update();
                    if (objectTask.IsKill == true)
                    {
                        m_deleteObjectTaskList.Add(objectTask);
                        continue;
                    }
                }
                // The ground, map objects, actors, cursor and arrows are updated with the same
                // camera and gameTime in a fixed order.
                m_mapBackGround.Update(m_camera, gameTime);
                m_mapObjectManager.Update(m_camera, gameTime);
                m_actorManager.Update(m_camera, gameTime);
                m_cursol.Update(m_camera, gameTime);
                for (short i = 0; i < ARROW_DISP_MAX; i++)
                {
                    m_arrowTbl[i].Update(m_camera, gameTime);
                }
            }
            // Most cases change the state as their first step, so each one runs its effects
            // (message, sound, scene change) only once. The message objects are added after the
            // foreach above has finished, so the enumeration is not disturbed.
            switch (GameData.Instance.GameState)
            {
                // Entered from HandleInput when start is pressed in GameState_Init. It shows the
                // start message and waits for it to finish.
                case eGameState.GameState_StandBy: // ゲームスタート前
                    GameData.Instance.GameState = eGameState.GameState_StandByWait;
                    m_gameStartObject.DispString();
                    m_objectTaskList.Add(m_gameStartObject);
                    break;
                // The start object marks itself killed when its display ends; only then does play
                // begin and the actors start moving.
                case eGameState.GameState_StandByWait: // ゲームスタート
                    if (m_gameStartObject.IsKill == true)
                    {
                        GameData.Instance.GameState = eGameState.GameState_OnGame;   // ゲーム開始
                        m_actorManager.StartActorMove();
                    }
                    break;
                // Only this state advances the stage clock, so waiting, message and pause time is
                // never counted.
                case eGameState.GameState_OnGame:     // ゲーム中
                    // タイム測定
                    m_stageTime.Update();
                    break;
                // The game-over, clear and time-up states each park the game in
                // GameState_OnGameWait while their message plays. The matching End state is the
                // next one this switch reacts to.
                case eGameState.GameState_GameOver:
                    GameData.Instance.GameState = eGameState.GameState_OnGameWait; // ゲーム中
                    m_gameMissObject.DispString();
                    m_objectTaskList.Add(m_gameMissObject);
                    GameManagerRef.SoundManager.PlaySE( Common.SE_ENEMY_HIT );
                    break;
                // Setting GameState_MAX stops the object updates above and stops this switch from
                // firing again while the game-over dialog scene is added.
                case eGameState.GameState_GameOverEnd:
                    GameData.Instance.GameState = eGameState.GameState_MAX;
                    GameManagerRef.AddScene(new SceneDialogGameOverBack(), null);
                    break;
                case eGameState.GameState_Clear:      // 制限時間前にクリア
                    GameData.Instance.GameState = eGameState.GameState_OnGameWait; // ゲーム中
                    m_gameClearObject.DispString();
                    m_objectTaskList.Add(m_gameClearObject);
                    GameManagerRef.SoundManager.PlaySE(Common.SE_GOAL);
                    break;
                // The clock value is saved into GameData before the scene switches to the results,
                // so the next scene can read it.
                case eGameState.GameState_ClearEnd:
                    GameData.Instance.GameState = eGameState.GameState_MAX;
                    GameData.Instance.StageTime = m_stageTime.StageTime;
                    Common.NextSceneResult(GameManagerRef, 1.5f, 1.5f);
                    break;
                // Unlike game over and clear, time-up also calls StopMove on the actors while its
                // message shows.
                case eGameState.GameState_TimeUp:     // 制限時間が来てしまった
                    GameData.Instance.GameState = eGameState.GameState_OnGameWait; // ゲーム中
                    m_gameTimeUpObject.DispString();
                    m_objectTaskList.Add(m_gameTimeUpObject);
                    GameManagerRef.SoundManager.PlaySE(Common.SE_ENEMY_HIT);
                    m_actorManager.StopMove();
                    break;
                // Moves on to the game-over scene; the two float arguments are handed to
                // Common.NextSceneGameOver as given.
                case eGameState.GameState_TimeUpEnd:
                    GameData.Instance.GameState = eGameState.GameState_MAX;
                    Common.NextSceneGameOver(GameManagerRef, 1.5f, 3.0f);
                    break;
                // Set by HandleInput when the pause dialog opens. Once the dialog no longer holds
                // focus, the state saved in m_ePrevGameState is put back.
                case eGameState.GameState_PauseMenuDisp:  // メニュー表示中
                    if (otherScreenHasFocus == false)
                    {
                        GameData.Instance.GameState = m_ePrevGameState; // ゲーム中
                    }
                    break;
                default:
                    break;
            }

            // Hit checks run last, after every object has moved for this frame.
            m_hitManager.Update();

        }

        // -------------------------------------------------------------------
        //! 描画
        // -------------------------------------------------------------------
        public override void Draw(GameTime gameTime)
        {
            // The 3D pass: the device is set up for 3D, every model is drawn with the shared
            // effect, and the device is then reset for the 2D pass.
            Common.SetGraphicsDeviceDraw3D(GameManagerRef.GraphicsDevice);

            m_mapBackGround.Draw(m_camera, m_effect);
            m_mapObjectManager.Draw(m_camera, m_effect);
            m_actorManager.Draw(m_camera, m_effect);
            m_cursol.Draw(m_camera, m_effect);
            
            for (short i = 0; i < ARROW_DISP_MAX; i++)
            {
                m_arrowTbl[i].Draw(m_camera, m_effect);
            }

            // Must run before the sprite batch so the 2D pass starts from the reset device state.
            Common.ResetGraphicsDeviceDraw3D(GameManagerRef.GraphicsDevice);

            // A new SpriteBatch is created each frame and disposed after End.
            SpriteBatch spriteBatch = new SpriteBatch( GameManagerRef.GraphicsDevice );
            // BackToFront sorts the overlay sprites by depth; NonPremultiplied blending is applied
            // to the textures as loaded.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // Every overlay task draws into the same batch, so the final order comes from each
            // task's depth, not from list order.
            foreach (var objectTask in m_objectTaskList)
            {
                objectTask.Draw(spriteBatch);
            }

            spriteBatch.End();
            spriteBatch.Dispose();

            // Drawn after the sprite batch has ended, so the stage time is not part of the sorted
            // 2D pass.
            m_stageTime.Draw(GameManagerRef.GraphicsDevice);
        }


        // -------------------------------------------------------------------
        //! 操作
        // -------------------------------------------------------------------
        public override void HandleInput(ControllerManager input)
        {
            // Before the game starts, the only input handled is start. It begins the stand-by
            // sequence and removes the start prompt and the start and goal markers.
            if (GameData.Instance.GameState == eGameState.GameState_Init)
            {
                if (input.IsStartAll() == true)
                {
                    GameData.Instance.GameState = eGameState.GameState_StandBy;
                    // The start window is added in LoadContent and only removed through IsKill, so
                    // IndexOf is expected to find it here.
                    int index = m_objectTaskList.IndexOf(m_startWindowTask);
                    ObjectTask objectTask = m_objectTaskList[index];
                    objectTask.IsKill = true;

                    {
                        // Each marker is looked up in the map manager and flagged IsKill. The
                        // scene then drops its own reference so neither marker is used again.
                        MapObjectBase baseObject = m_mapObjectManager.GetMapObjectTask(m_mapStart);
                        baseObject.IsKill = true;
                        m_mapStart = null;
                    }
                    {
                        MapObjectBase baseObject = m_mapObjectManager.GetMapObjectTask(m_mapGoal);
                        baseObject.IsKill = true;
                        m_mapGoal = null;
                    }

                    // The start sound plays even though the game state only advances in Update's
                    // GameState_StandBy case.
                    GameManagerRef.SoundManager.PlaySE(Common.SE_START);

                }
                return;
            }
            // This relies on enum order: input is ignored before play begins (up to
            // GameState_StandByWait) and from GameState_OnGameWait onward, so messages and end
            // states take no input. If GameState_PauseMenuDisp lies inside this range, the pause
            // check below is skipped but the remaining input still runs.
            if (GameData.Instance.GameState <= eGameState.GameState_StandByWait
                || GameData.Instance.GameState >= eGameState.GameState_OnGameWait)
            {
                return;
            }
            // Pressing start during play opens the pause dialog and saves the current state, which
            // Update restores when the dialog loses focus.
            if (GameData.Instance.GameState != eGameState.GameState_PauseMenuDisp)
            {
                if (input.IsStartAll() == true)
                {
                    GameManagerRef.AddScene(new SceneDialogGamePauseBack(), null);
                    // Saved before the overwrite on the next line, since that overwrite would
                    // otherwise lose the state to return to.
                    m_ePrevGameState = GameData.Instance.GameState;
                    GameData.Instance.GameState = eGameState.GameState_PauseMenuDisp;
                }
            }

            // The cursor moves first and is then clamped, so the position arrows use later in this
            // call is always inside MAP_MIN_POS..MAP_MAX_POS.
            m_cursol.HandleInput(input);
            // 移動制限
            CheckObjectPosLimited(m_cursol);

            // 光の方向
            if ( input.GamePadPlayerOneProp.GamePadData.RIGHT_STICK_UP.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.R.JustPressed == true  )
            {
                // Each of the four direction inputs works the same way. Picking the direction
                // already in use does nothing: no sound, no change to MovedLight. A new direction
                // updates GameData, the overlay, the sound and the effect's light vector together.
                if ( GameData.Instance.LightDirect != eLightPosDirect.LightPosDirect_North )
                {
                    GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_North;
                    m_lightObjectTask.ChangeLightPos(GameData.Instance.LightDirect );
                    GameManagerRef.SoundManager.PlaySE( Common.SE_MOVE_LIGHT );

                    // LIGHT_POS is indexed by the new enum value, so the 3D lighting changes the
                    // same frame the indicator does.
                    DirectionalLight light = m_effect.DirectionalLight0;
                    light.Direction = LIGHT_POS[ (int)GameData.Instance.LightDirect ];

                    // Counts actual light changes only; presses that repeat the current direction
                    // are filtered out above.
                    GameData.Instance.MovedLight += 1;
                }
            }
            if ( input.GamePadPlayerOneProp.GamePadData.RIGHT_STICK_DOWN.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.F.JustPressed == true )
            {
                // Same handling as north, for the south direction: right stick down or the F key.
                if ( GameData.Instance.LightDirect != eLightPosDirect.LightPosDirect_South)
                {
                    GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_South;
                    m_lightObjectTask.ChangeLightPos(GameData.Instance.LightDirect);
                    GameManagerRef.SoundManager.PlaySE( Common.SE_MOVE_LIGHT );

                    DirectionalLight light = m_effect.DirectionalLight0;
                    light.Direction = LIGHT_POS[ (int)GameData.Instance.LightDirect ];

                    GameData.Instance.MovedLight += 1;
                }
            }
            if ( input.GamePadPlayerOneProp.GamePadData.RIGHT_STICK_LEFT.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.D.JustPressed == true )
            {
                // Same handling for west: right stick left or the D key.
                if ( GameData.Instance.LightDirect != eLightPosDirect.LightPosDirect_West)
                {
                    GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_West;
                    m_lightObjectTask.ChangeLightPos(GameData.Instance.LightDirect); GameManagerRef.SoundManager.PlaySE( Common.SE_MOVE_LIGHT);

                    DirectionalLight light = m_effect.DirectionalLight0;
                    light.Direction = LIGHT_POS[ (int)GameData.Instance.LightDirect ];

                    GameData.Instance.MovedLight += 1;
                }
            }
            if ( input.GamePadPlayerOneProp.GamePadData.RIGHT_STICK_RIGHT.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.G.JustPressed == true )
            {
                // Same handling for east: right stick right or the G key.
                if ( GameData.Instance.LightDirect != eLightPosDirect.LightPosDirect_East )
                {
                    GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_East;
                    m_lightObjectTask.ChangeLightPos(GameData.Instance.LightDirect);
                    GameManagerRef.SoundManager.PlaySE( Common.SE_MOVE_LIGHT );

                    DirectionalLight light = m_effect.DirectionalLight0;
                    light.Direction = LIGHT_POS[ (int)GameData.Instance.LightDirect ];

                    GameData.Instance.MovedLight += 1;
                }
            }

            // 矢印
            if ( input.GamePadPlayerOneProp.GamePadData.A.JustPressed == true
                 || input.KeyboardProp.GetKeyboardInput.Z.JustPressed == true )
            {
                // The slot is used first and the index decremented afterwards. With ARROW_DISP_MAX
                // = 2, presses fill slot 1, then slot 0, then slot 1 again, so each new arrow
                // replaces the oldest and its hit task is reused.
                m_arrowTbl[ m_nArrowIndex-- ].SetDispArrow( eArrowDirect.ArrowDirect_DOWN, m_cursol.WorldPos );
                GameData.Instance.UsedArrow += 1;

                // Wrapping from -1 back to ARROW_DISP_MAX - 1 keeps the index inside the pool. If
                // several arrow buttons fire in one call, each takes the next slot in turn.
                if ( m_nArrowIndex < 0 )
                {
                    m_nArrowIndex = (short)(ARROW_DISP_MAX - 1);
                }

                GameManagerRef.SoundManager.PlaySE( Common.SE_PUT_DIRECT );

            }
            if ( input.GamePadPlayerOneProp.GamePadData.Y.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.S.JustPressed == true )
            {
                // The up, left and right arrow buttons repeat the down-arrow logic: each uses the
                // current slot at the cursor position, adds one to UsedArrow and plays the
                // placement sound.
                m_arrowTbl[ m_nArrowIndex-- ].SetDispArrow( eArrowDirect.ArrowDirect_UP, m_cursol.WorldPos );
                GameData.Instance.UsedArrow += 1;

                if ( m_nArrowIndex < 0 )
                {
                    m_nArrowIndex = (short)(ARROW_DISP_MAX - 1);
                }

                GameManagerRef.SoundManager.PlaySE( Common.SE_PUT_DIRECT );

            }
            if ( input.GamePadPlayerOneProp.GamePadData.X.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.A.JustPressed == true )
            {
                m_arrowTbl[ m_nArrowIndex-- ].SetDispArrow( eArrowDirect.ArrowDirect_LEFT, m_cursol.WorldPos );
                GameData.Instance.UsedArrow += 1;

                if ( m_nArrowIndex < 0 )
                {
                    m_nArrowIndex = (short)(ARROW_DISP_MAX - 1);
                }

                GameManagerRef.SoundManager.PlaySE( Common.SE_PUT_DIRECT );

            }
            if ( input.GamePadPlayerOneProp.GamePadData.B.JustPressed == true
                || input.KeyboardProp.GetKeyboardInput.X.JustPressed == true )
            {
                m_arrowTbl[ m_nArrowIndex-- ].SetDispArrow( eArrowDirect.ArrowDirect_RIGHT, m_cursol.WorldPos );
                GameData.Instance.UsedArrow += 1;

                if ( m_nArrowIndex < 0 )
                {
                    m_nArrowIndex = (short)(ARROW_DISP_MAX - 1);
                }

                GameManagerRef.SoundManager.PlaySE( Common.SE_PUT_DIRECT );

            }


        }

                // !移動制限
        private void CheckObjectPosLimited( ModelObjectTask modelObject )
        {
            // Vector3 is a struct, so the position is copied, clamped on each axis separately and
            // written back. For example, (100, -70) becomes (96, -64), while (0, 0) is unchanged.
            Vector3 pos = modelObject.WorldPos;
            if ( pos.X < MAP_MIN_POS.X )
            {
                pos.X = MAP_MIN_POS.X;
            }
            if ( pos.X > MAP_MAX_POS.X )
            {
                pos.X = MAP_MAX_POS.X;
            }
            if ( pos.Y < MAP_MIN_POS.Y )
            {
                pos.Y = MAP_MIN_POS.Y;
            }
            if ( pos.Y > MAP_MAX_POS.Y )
            {
                pos.Y = MAP_MAX_POS.Y;
            }
            // Assigning back is required; changing the local copy alone would leave the object
            // where it was.
            modelObject.WorldPos = pos;
        }

        /// <summary>
        /// Reads two CSV files relative to the working directory: first the light direction for the
        /// current stage, then the grid layout that creates actors and map objects.
        /// </summary>
        private void ReadStageSheet( string stageFileName )
        {
            // 光向きデーター
            string filePath = "StageData/light.csv";
            // If the light file is missing, the method returns here, which also skips the stage
            // sheet, so no actors or objects are placed from CSV.
            if (!File.Exists(filePath))
            {
                return;
            }
            // The try/finally closes the reader even when parsing throws. The exception itself
            // still propagates to LoadContent.
            StreamReader sr = new StreamReader(filePath);
            string dataLine = "";
            try
            {
                // Every line is handled, and each one with a recognised value overwrites
                // LightDirect, so a later line replaces an earlier one.
                while ((dataLine = sr.ReadLine()) != null)
                {
                    string[] dataTbl = dataLine.Split(',');
                    int currentStage = (int)GameData.Instance.CurrentStage;
                    // The stage enum value picks the column. A line with fewer columns throws
                    // IndexOutOfRangeException, and a field that is not a number throws
                    // FormatException.
                    int spr = Convert.ToInt32(dataTbl[currentStage]);
                    // Values that match no eLightPosDirect member leave LightDirect as it was.
                    switch (spr)
                    {
                        case (int)eLightPosDirect.LightPosDirect_North:
                            GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_North;
                            break;
                        case (int)eLightPosDirect.LightPosDirect_South:
                            GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_South;
                            break;
                        case (int)eLightPosDirect.LightPosDirect_West:
                            GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_West;
                            break;
                        case (int)eLightPosDirect.LightPosDirect_East:
                            GameData.Instance.LightDirect = eLightPosDirect.LightPosDirect_East;
                            break;
                        default:                            
                            break;
                    }
                }
            }
            finally
            {
                // Clearing the variable makes the second part of the method assign a new reader
                // before using it.
                sr.Close();
                sr = null;
            }

            // ステージのデーター読み込み
            filePath = "StageData/" + stageFileName + ".csv";
            // No sheet for the stage means an empty map: no player, enemies or goal are created.
            if (!File.Exists(filePath))
            {
                return;
            }

            sr = new StreamReader(filePath);
            dataLine = "";
            try
            {
                // The grid position of the cell being read. py is the line number and px the field
                // index within the line, both counting from 0.
                short py = 0;
                short px = 0;
                // Each line is one grid row and each comma-separated field one cell. A cell's
                // world position is MAP_MIN_POS plus its indices times Common.MAP_SIZE, so row 0
                // lies at Y = -64 and cell (2,3) lands at (-96 + 2·MAP_SIZE, -64 + 3·MAP_SIZE).
                while ((dataLine = sr.ReadLine()) != null)
                {
                    string[] dataTbl = dataLine.Split(',');
                    // Every field is one cell, including empty and unrecognised codes, so the
                    // column count stays aligned with the file.
                    foreach (var data in dataTbl)
                    {
                        // A field that is not an integer throws FormatException, which ends the
                        // read after the finally closes the file.
                        int spr = Convert.ToInt32(data);
                        switch (spr)
                        {
                            // A goal cell places a crystal and moves the shared goal marker onto
                            // it. With more than one goal cell, the same marker is repositioned
                            // and passed to Add again.
                            case (int)eStageSheet.CT_Goal: // ゴール
                                MapObject_Cristal cristal = new MapObject_Cristal(GameManagerRef.GraphicsDevice);
                                cristal.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, cristal.Depth);
                                m_mapObjectManager.Add(cristal, eMapObjectId.MapObjectId_Cristal);

                                // m_mapGoal must already be loaded, which is why LoadContent
                                // creates it before calling this method.
                                m_mapGoal.WorldPos = cristal.WorldPos;
                                m_mapObjectManager.Add(m_mapGoal, eMapObjectId.MapObjectId_Goal);
                                break;
                            case (int)eStageSheet.CT_Leaf: // 金の葉
                                MapObject_GoldLeaf goldLeaf = new MapObject_GoldLeaf(GameManagerRef.GraphicsDevice);
                                goldLeaf.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, goldLeaf.Depth);
                                m_mapObjectManager.Add(goldLeaf, eMapObjectId.MapObjectId_GoldLeaf);
                                break;
                            // A player cell creates the actor with a starting direction and places
                            // the start marker under it. The four player codes differ only in
                            // direction: Down gives North, Up gives South, Right gives West and
                            // Left gives East.
                            case (int)eStageSheet.CT_FatiDown: // ファティ
                                {
                                    ActorFati fati = new ActorFati(GameManagerRef.GraphicsDevice);
                                    fati.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, fati.Depth);
                                    fati.MoveDirect = eActorMoveDirect.ActorMoveDirect_North;
                                    m_actorManager.Add(fati, eActorId.ActorId_Fati);

                                    // As with the goal, the single start marker follows the last
                                    // player cell read.
                                    m_mapStart.WorldPos = fati.WorldPos;
                                    m_mapObjectManager.Add(m_mapStart, eMapObjectId.MapObjectId_Start);
                                    
                                }
                                break;
                            // Player facing the other way along the vertical axis; otherwise the
                            // same as the case above.
                            case (int)eStageSheet.CT_FatiUp: // ファティ
                                {
                                    ActorFati fati = new ActorFati(GameManagerRef.GraphicsDevice);
                                    fati.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, fati.Depth);
                                    fati.MoveDirect = eActorMoveDirect.ActorMoveDirect_South;
                                    m_actorManager.Add(fati, eActorId.ActorId_Fati);

                                    m_mapStart.WorldPos = fati.WorldPos;
                                    m_mapObjectManager.Add(m_mapStart, eMapObjectId.MapObjectId_Start);
                                }
                                break;
                            // Player set to move West; otherwise the same as the other player
                            // cases.
                            case (int)eStageSheet.CT_FatiRight: // ファティ
                                {
                                    ActorFati fati = new ActorFati(GameManagerRef.GraphicsDevice);
                                    fati.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, fati.Depth);
                                    fati.MoveDirect = eActorMoveDirect.ActorMoveDirect_West;
                                    m_actorManager.Add(fati, eActorId.ActorId_Fati);

                                    m_mapStart.WorldPos = fati.WorldPos;
                                    m_mapObjectManager.Add(m_mapStart, eMapObjectId.MapObjectId_Start);
                                }
                                break;
                            // Player set to move East; otherwise the same as the other player
                            // cases.
                            case (int)eStageSheet.CT_FatiLeft: // ファティ
                                {
                                    ActorFati fati = new ActorFati(GameManagerRef.GraphicsDevice);
                                    fati.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, fati.Depth);
                                    fati.MoveDirect = eActorMoveDirect.ActorMoveDirect_East;
                                    m_actorManager.Add(fati, eActorId.ActorId_Fati);

                                    m_mapStart.WorldPos = fati.WorldPos;
                                    m_mapObjectManager.Add(m_mapStart, eMapObjectId.MapObjectId_Start);
                                }
                                break;
                            // Static scenery cells such as trees, shadows, rocks, mushrooms and
                            // turnips: one object per cell, placed at the cell position with the
                            // object's own Depth as Z.
                            case (int)eStageSheet.CT_Tree01: // 木
                                {
                                    MapObject_Wood01 tree01 = new MapObject_Wood01(GameManagerRef.GraphicsDevice);
                                    tree01.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, tree01.Depth);
                                    m_mapObjectManager.Add(tree01, eMapObjectId.MapObjectId_Tree01);
                                }
                                break;
                            case (int)eStageSheet.CT_Tree01_Shadow: // 影
                                {
                                    MapObject_Wood01Shadow tree01_Shadow = new MapObject_Wood01Shadow(GameManagerRef.GraphicsDevice);
                                    tree01_Shadow.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, tree01_Shadow.Depth);
                                    m_mapObjectManager.Add(tree01_Shadow, eMapObjectId.MapObjectId_Tree01Shadow);
                                }
                                break;
                            case (int)eStageSheet.CT_Rock00: // 岩
                                {
                                    MapObject_Rock00 rock00 = new MapObject_Rock00(GameManagerRef.GraphicsDevice);
                                    rock00.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, rock00.Depth);
                                    m_mapObjectManager.Add(rock00, eMapObjectId.MapObjectId_Rock00);
                                }
                               break;
                            case (int)eStageSheet.CT_Rock01: // 岩
                                {
                                    MapObject_Rock01 rock01 = new MapObject_Rock01(GameManagerRef.GraphicsDevice);
                                    rock01.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, rock01.Depth);
                                    m_mapObjectManager.Add(rock01, eMapObjectId.MapObjectId_Rock01);
                                }
                                break;
                            case (int)eStageSheet.CT_Rock03: // 岩
                                {
                                    MapObject_Rock03 rock03 = new MapObject_Rock03(GameManagerRef.GraphicsDevice);
                                    rock03.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, rock03.Depth);
                                    m_mapObjectManager.Add(rock03, eMapObjectId.MapObjectId_Rock03);
                                }
                                break;
                            case (int)eStageSheet.CT_Mushroom: // キノコ
                                {
                                    MapObject_Mushroom mushroom = new MapObject_Mushroom(GameManagerRef.GraphicsDevice);
                                    mushroom.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, mushroom.Depth);
                                    m_mapObjectManager.Add(mushroom, eMapObjectId.MapObjectId_Mushroom);
                                }
                                break;
                            case (int)eStageSheet.CT_GimletTurnip: // キリのような草
                                {
                                    MapObject_GimletTurnip gimletTurnip = new MapObject_GimletTurnip(GameManagerRef.GraphicsDevice);
                                    gimletTurnip.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, gimletTurnip.Depth);
                                    m_mapObjectManager.Add(gimletTurnip, eMapObjectId.MapObjectId_Gimlet);
                                }
                                break;
                            // ---
                            case (int)eStageSheet.CT_Wood01_Left: // 左
                                {
                                    // The Wood04 cases are offset from the cell position by
                                    // ±Common.MAP_QUART_SIZE on each axis. Depending on the code,
                                    // a cell holds one, two or four trees at its quarter corners.
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    // The cell position is worked out first and then shifted, so
                                    // the tree itself stands off the grid point.
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Right: // 右
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Up: // 上
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    // Two-tree codes repeat the same construction with a second
                                    // offset, and each tree is registered on its own under
                                    // MapObjectId_Tree04.
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Down: // 下
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Left_Up: // 左上
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Right_Up: // 右上
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Right_Down: // 右下
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Left_Down: // 左下
                                {
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            case (int)eStageSheet.CT_Wood01_Cross: // クロス方向
                                {
                                    // The cross code places four trees, one at each combination of
                                    // ±MAP_QUART_SIZE in X and Y around the cell.
                                    MapObject_Wood04 treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    Vector3 treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y - Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);


                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X - Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);

                                    treeResource = new MapObject_Wood04(GameManagerRef.GraphicsDevice);
                                    treePos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, treeResource.Depth);
                                    treeResource.WorldPos = new Vector3(treePos.X + Common.MAP_QUART_SIZE, treePos.Y + Common.MAP_QUART_SIZE, treePos.Z);
                                    m_mapObjectManager.Add(treeResource, eMapObjectId.MapObjectId_Tree04);
                                }
                                break;
                            // --- 敵
                            case (int)eStageSheet.CT_BeeDown: // ハチ
                                {
                                    // Bee codes set a facing through Yaw rather than MoveDirect:
                                    // Down is 180°, Up 0°, Right 270° and Left 90°, converted to
                                    // radians.
                                    EnemyBee bee = new EnemyBee(GameManagerRef.GraphicsDevice);
                                    bee.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, bee.Depth);
                                    // MathHelper.ToRadians converts degrees to radians; 180°
                                    // becomes π.
                                    bee.Yaw = MathHelper.ToRadians(180.0f);
                                    m_actorManager.Add(bee, eActorId.ActorId_Bee);
                                }
                                break;
                            case (int)eStageSheet.CT_BeeUp: // ハチ
                                {
                                    EnemyBee bee = new EnemyBee(GameManagerRef.GraphicsDevice);
                                    bee.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, bee.Depth);
                                    bee.Yaw = MathHelper.ToRadians(0.0f);
                                    m_actorManager.Add(bee, eActorId.ActorId_Bee);
                                }
                                break;
                            case (int)eStageSheet.CT_BeeRight: // ハチ
                                {
                                    EnemyBee bee = new EnemyBee(GameManagerRef.GraphicsDevice);
                                    bee.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, bee.Depth);
                                    bee.Yaw = MathHelper.ToRadians(270.0f);
                                    m_actorManager.Add(bee, eActorId.ActorId_Bee);
                                }
                                break;
                            case (int)eStageSheet.CT_BeeLeft: // ハチ
                                {
                                    EnemyBee bee = new EnemyBee(GameManagerRef.GraphicsDevice);
                                    bee.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, bee.Depth);
                                    bee.Yaw = MathHelper.ToRadians(90.0f);
                                    m_actorManager.Add(bee, eActorId.ActorId_Bee);
                                }
                                break;
                            case (int)eStageSheet.CT_KangarooDown: // カンガルー
                                {
                                    // Kangaroo and Plaria codes use the same direction mapping as
                                    // the player cells: Down gives North, Up gives South, Right
                                    // gives West and Left gives East.
                                    EnemyKangaroo kangaroo = new EnemyKangaroo(GameManagerRef.GraphicsDevice);
                                    kangaroo.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, kangaroo.Depth);
                                    // Only the starting direction is set here; the actor manager
                                    // handles the movement.
                                    kangaroo.MoveDirect = eActorMoveDirect.ActorMoveDirect_North;
                                    m_actorManager.Add(kangaroo, eActorId.ActorId_Kangaroo);
                                }
                                break;
                            case (int)eStageSheet.CT_KangarooUp: // カンガルー
                                {
                                    EnemyKangaroo kangaroo = new EnemyKangaroo(GameManagerRef.GraphicsDevice);
                                    kangaroo.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, kangaroo.Depth);
                                    kangaroo.MoveDirect = eActorMoveDirect.ActorMoveDirect_South;
                                    m_actorManager.Add(kangaroo, eActorId.ActorId_Kangaroo);
                                }
                                break;
                            case (int)eStageSheet.CT_KangarooRight: // カンガルー
                                {
                                    EnemyKangaroo kangaroo = new EnemyKangaroo(GameManagerRef.GraphicsDevice);
                                    kangaroo.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, kangaroo.Depth);
                                    kangaroo.MoveDirect = eActorMoveDirect.ActorMoveDirect_West;
                                    m_actorManager.Add(kangaroo, eActorId.ActorId_Kangaroo);
                                }
                                break;
                            case (int)eStageSheet.CT_KangarooLeft: // カンガルー
                                {
                                    EnemyKangaroo kangaroo = new EnemyKangaroo(GameManagerRef.GraphicsDevice);
                                    kangaroo.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, kangaroo.Depth);
                                    kangaroo.MoveDirect = eActorMoveDirect.ActorMoveDirect_East;
                                    m_actorManager.Add(kangaroo, eActorId.ActorId_Kangaroo);
                                }
                                break;
                            case (int)eStageSheet.CT_PlariaDown: // プラリア
                                {
                                    // Plaria enemy facing North, registered under ActorId_Plaria;
                                    // the three cases below differ only in direction.
                                    EnemyPlaria plaria = new EnemyPlaria(GameManagerRef.GraphicsDevice);
                                    plaria.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, plaria.Depth);
                                    plaria.MoveDirect = eActorMoveDirect.ActorMoveDirect_North;
                                    m_actorManager.Add(plaria, eActorId.ActorId_Plaria);
                                }
                                break;
                            case (int)eStageSheet.CT_PlariaUp: // プラリア
                                {
                                    EnemyPlaria plaria = new EnemyPlaria(GameManagerRef.GraphicsDevice);
                                    plaria.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, plaria.Depth);
                                    plaria.MoveDirect = eActorMoveDirect.ActorMoveDirect_South;
                                    m_actorManager.Add(plaria, eActorId.ActorId_Plaria);
                                }
                                break;
                            case (int)eStageSheet.CT_PlariaRight: // プラリア
                                {
                                    EnemyPlaria plaria = new EnemyPlaria(GameManagerRef.GraphicsDevice);
                                    plaria.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, plaria.Depth);
                                    plaria.MoveDirect = eActorMoveDirect.ActorMoveDirect_West;
                                    m_actorManager.Add(plaria, eActorId.ActorId_Plaria);
                                }
                                break;
                            case (int)eStageSheet.CT_PlariaLeft: // プラリア
                                {
                                    EnemyPlaria plaria = new EnemyPlaria(GameManagerRef.GraphicsDevice);
                                    plaria.WorldPos = new Vector3(MAP_MIN_POS.X + px * Common.MAP_SIZE, MAP_MIN_POS.Y + py * Common.MAP_SIZE, plaria.Depth);
                                    plaria.MoveDirect = eActorMoveDirect.ActorMoveDirect_East;
                                    m_actorManager.Add(plaria, eActorId.ActorId_Plaria);
                                }
                                break;
                            // Codes outside the known set create nothing, but the cell still
                            // counts as a column.
                            case (int)eStageSheet.CT_MAX:
                            default:
                                break;
                        }
                        // px advances after every field whether or not an object was created,
                        // which keeps the column positions correct.
                        px++;
                    }
                    // At the end of each line, move to the next row and reset the column to 0.
                    py++;
                    px = 0;
                }
            }
            finally
            {
                // Runs after normal completion and after a parse exception alike, so the sheet
                // file is closed either way.
                sr.Close();
            }
            return;
        }

        /// <summary>
        /// Removes every task flagged in the previous Update from the overlay list, then clears the
        /// pending list so no task is removed twice.
        /// </summary>
        private void DeleteTask()
        {
            // The pending list is not modified inside this loop, so indexing through it by count
            // is stable. A task flagged twice would just cause a second Remove, which finds
            // nothing.
            for(short i = 0;i < m_deleteObjectTaskList.Count;i++)
            {
                ObjectTask objectTask = m_deleteObjectTaskList[i];
                m_objectTaskList.Remove(objectTask);
                objectTask = null;
            }
            // Clearing after the loop leaves the list empty for the next Update's collection pass.
            m_deleteObjectTaskList.Clear();
        }

    }
}
