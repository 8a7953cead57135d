/*
 * Drives the single persistent player character: it reads left and right input, runs a small
 * movement state machine and turns the result into Rigidbody2D velocity every frame. Update first
 * refreshes the held-key and double-tap state in UpdateKey, then calls the handler for the current
 * State. Handlers change state only through ChangeState, which sets the animation and the base
 * speed; UpdateSpeed then applies that speed and accelerates it while running. Facing is stored
 * only in the sprite's flipX. The rest of the game reaches the player through the static instance
 * for interaction targeting, the interaction menu, control locks, footstep sounds and run
 * particles.
 */
using System;
using System.Collections.Generic;
using com.alvaren.asftu;
using FMOD.Studio;
using FMODUnity;
using Fungus;
using UnityEngine;

namespace com.alvaren.asftu
{
    public class PlayerController : MonoBehaviour
    {
        public struct AnimationName
        {
            public const string IDLE = "idle";
            public const string WALK = "walk";
            public const string OPENBOOK = "openBook";
            public const string CLOSEBOOK = "closeBook";
            public const string RUN = "run";
            public const string RUNTURN = "runTurn";
            public const string BRAKE = "brake";
            public const string WALKTURN = "walkTurn";
            public const string OPENBOOK_SPACEDIVE = "openBookSpacedive";
            /// <summary>
            /// Indexed by ChangeAnimToIdleVariant; index 0 is offered only when a flowchart flag is
            /// set.
            /// </summary>
            public static readonly string[] IDLE_VARIANTS = { "idleB", "idleC", "idleD" };
        }

        public enum Direction
        {
            Left,
            Right
        }

        public enum State
        {
            Idle,
            Walk,
            WalkTurn,
            Run,
            RunTurn,
            Brake
        }

        /// <summary>
        /// Values sent as the FMOD Surface parameter of the footstep event; Tile and Asphalt share
        /// 1, and Grass and Dirt share 2.
        /// </summary>
        private const float TILE = 1;
        private const float GRASS = 2;
        private const float DIRT = 2;
        private const float ASPHALT = 1;
        private const float METAL = 3;
        private const float WOOD = 4;

        /// <summary>
        /// Units per second: a run starts at SPEED_WALK and climbs by 4 per second up to 2.5, so
        /// starting from 1 it reaches the cap after 0.375 s.
        /// </summary>
        protected const float SPEED_RUN_ACCELERATION = 4f;
        protected const float SPEED_RUN_MAX = 2.5f;
        public float SPEED_WALK = 1f;
        /// <summary>
        /// Used as the speed during RunTurn and Brake, and also by UpdateRun as a time threshold in
        /// seconds.
        /// </summary>
        protected const float SPEED_RUNTURNING = 0.4f;
        
        private float currentSpeed;
        
        public static PlayerController instance;
        private State _state;

        /// <summary>
        /// Direction key currently held, or null when none is. When both keys are held it stays on
        /// the one it already tracks.
        /// </summary>
        private Direction? currentDirectionKey = null;
        /// <summary>
        /// After a direction key is released, pressing the same key again within this many seconds
        /// counts as a double tap and starts a run.
        /// </summary>
        private const float DOUBLE_TAP_WINDOW_TIMER = 0.16f;
        private float doubleTapTimerLeft;
        private float doubleTapTimerRight;
        /// <summary>
        /// Latched by a double tap and cleared once no direction key is held, except in RunTurn;
        /// read by CheckRunInput.
        /// </summary>
        private bool doubleTapIsDown;

        private const float IDLE_TIME = 11f;
        /// <summary>
        /// Counts up while in Idle; a negative value stops the count until the next ResetIdleTimer.
        /// </summary>
        private float idleTimer;
        
        /// <summary>
        /// Seconds spent in the current run. It is reset when a run starts from Idle, Walk,
        /// WalkTurn or RunTurn, and it drives the brake and particle thresholds.
        /// </summary>
        private float runTimer;
        /// <summary>
        /// While positive, CheckRunInput returns true, so a direction press soon after a run ends
        /// resumes running without a double tap.
        /// </summary>
        private float timerToRunAgain;

        [HideInInspector]
        public BoxCollider2D boxCollider;
        [HideInInspector]
        public SpriteRenderer sr;

        [SerializeField]
        private Rigidbody2D rb;
        [SerializeField]
        private Animator anim;

        public bool isControllable;
        public bool ableRun;
        public static bool enableMoveInput = true;

        [SerializeField]
        private PlayerCollider colliderLeft, colliderRight;

        public Animator spacediveFlower;
        public CharacterInteract charInteract;
        [SerializeField]
        public InteractionMenu interactionMenu;
        public PlayerAutomatedController automatedController;
        /// <summary>
        /// Cleared on entering Idle and set again only by SetReadyToMove; while false, UpdateSpeed
        /// outputs zero horizontal speed.
        /// </summary>
        bool readyToMove = false;
        int lastIdleVariantIndex = 0;

        private void Awake()
        {
            // The first instance becomes the global one and survives scene loads. Any later copy
            // destroys its own GameObject.
            if (instance == null)

            {
                instance = this;
                DontDestroyOnLoad(gameObject);

                boxCollider = GetComponent<BoxCollider2D>();

                initialize();
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// Replaces the serialized Rigidbody2D and Animator with the components on this object. It
        /// then hands this controller to automatedController, which has to be assigned in the
        /// inspector.
        /// </summary>
        void initialize()
        {
            rb = GetComponent<Rigidbody2D>();
            anim = GetComponent<Animator>();
            charInteract = GetComponent<CharacterInteract>();
            sr = GetComponent<SpriteRenderer>();
            
            automatedController.Init(this);
        }

        /// <summary>
        /// Length in seconds of the run-resume window opened when a run ends through Idle or Brake.
        /// </summary>
        float TIMER_TO_RUN_AGAIN_MAX = 0.18f;
        public void ChangeState(State targetState)
        {
            switch (targetState)
            {
                case State.Idle:
                    ResetIdleTimer();
                    SetAnimation(AnimationName.IDLE);
                    SetNotReadyToMove();
                    currentSpeed = 0f;
                    // Leaving a run for Idle opens the resume window. Example: after stopping a
                    // run, pressing a direction within 0.18 s runs again.
                    if (_state == State.Run || _state == State.RunTurn)
                    {
                        timerToRunAgain = TIMER_TO_RUN_AGAIN_MAX;
                    }
                    break;
                case State.Walk:
                    // With an obstacle on the facing side this returns before _state is written,
                    // so the caller stays in its current state.
                    if (!CheckIfAbleToMoveInDirection(CurrentDirection)) return;
                    SetAnimation(AnimationName.WALK);
                    currentSpeed = SPEED_WALK;
                    break;
                case State.WalkTurn:
                    SetAnimation(AnimationName.WALKTURN);
                    currentSpeed = 0f;
                    break;
                case State.Run:
                    if (!CheckIfAbleToMoveInDirection(CurrentDirection)) return;
                    // From Brake or Run, the current speed and runTimer carry over; from Brake
                    // that means accelerating from 0.4 rather than from 1.
                    if (_state == State.Idle || _state == State.Walk || _state == State.WalkTurn || _state == State.RunTurn)
                    {
                        runTimer = 0f;
                        currentSpeed = SPEED_WALK;
                    }
                    SetAnimation(AnimationName.RUN);
                    break;
                case State.RunTurn:
                    SetAnimation(AnimationName.RUNTURN);
                    currentSpeed = SPEED_RUNTURNING;
                    break;
                case State.Brake:
                    SetAnimation(AnimationName.BRAKE);
                    currentSpeed = SPEED_RUNTURNING;
                    timerToRunAgain = TIMER_TO_RUN_AGAIN_MAX;
                    break;
            }
            // Written last so that the cases above can still compare against the previous state.
            _state = targetState;
        }
        /// <summary>
        /// The animated path only enters WalkTurn, and the flip happens later in FinishTurn. The
        /// plain path flips at once without touching the state.
        /// </summary>
        public void SetDirection(Direction targetDirection, bool animated = false)
        {
            if (animated)
            {
                if (CurrentDirection != targetDirection)
                {
                    ChangeState(State.WalkTurn);
                }
            }
            else
            {
                sr.flipX = targetDirection == Direction.Right ? false : true;
            }
        }
        public void FlipDirection()
        {
            sr.flipX = !sr.flipX;
        }

        private void UpdateSpeed()
        {
            Vector3 speed = new Vector3();

            // Speed is applied only when all four conditions hold; otherwise horizontal velocity
            // is zero even when currentSpeed is not.
            if (isControllable && !interactionMenu.IsOpen && !automatedController.enabled && readyToMove)
            {
                // This frame moves at the speed before acceleration; the increase shows up next
                // frame.
                speed.x = currentSpeed;
                if (_state == State.Run)
                {
                    currentSpeed = Mathf.Min(SPEED_RUN_MAX, currentSpeed + SPEED_RUN_ACCELERATION * Time.deltaTime);
                }
            }
            else
            {
                speed.x = 0f;
            }
            if (CurrentDirection == Direction.Left)
            {
                speed.x = -speed.x;
            }
            // The Vector3 is converted to Vector2 and its y is always 0, so any vertical velocity
            // is overwritten every frame.
            rb.velocity = speed;
        }

        public void Update()
        {
            // Input and state logic pause during scene loads, game pauses, loss of control or
            // automated movement. UpdateSpeed below still runs every frame.
            if (!SceneLoad.instance.IsLoading && !AsftuStatic.NeedToPauseGame && isControllable && !automatedController.enabled)
            {
                UpdateKey(Time.deltaTime);

                switch (_state)
                {
                    case State.Idle:
                        UpdateIdle();
                        break;
                    case State.Walk:
                        UpdateWalk();
                        break;
                    case State.WalkTurn:
                        UpdateTurn();
                        break;
                    case State.Run:
                        UpdateRun();
                        break;
                    case State.RunTurn:
                        UpdateTurn();
                        break;
                    case State.Brake:
                        UpdateBrake();
                        break;
                }
            }
            UpdateSpeed();
        }
        void UpdateKey(float deltaTime)
        {
            // A fresh press sets the tracked key, and left wins when both are pressed in the same
            // frame. If that side's window is still open, the press counts as a double tap.
            if (InputManager.instance.CheckIfInputLeftWasPressed())
            {
                currentDirectionKey = Direction.Left;
                if(doubleTapTimerLeft > 0f)
                {
                    doubleTapIsDown = true;
                }
            }
            else if (InputManager.instance.CheckIfInputRightWasPressed())
            {
                currentDirectionKey = Direction.Right;
                if (doubleTapTimerRight > 0f)
                {
                    doubleTapIsDown = true;
                }
            }

            // If the tracked key is no longer held, tracking falls to the other key when that one
            // is held, and to none otherwise.
            if(currentDirectionKey == Direction.Left)
            {
                if (!InputManager.instance.CheckIfInputLeftIsPressed())
                {
                    if (InputManager.instance.CheckIfInputRightIsPressed())
                    {
                        currentDirectionKey = Direction.Right;
                    }
                    else
                    {
                        currentDirectionKey = null;
                    }
                }
            }
            else if (currentDirectionKey == Direction.Right)
            {
                if (!InputManager.instance.CheckIfInputRightIsPressed())
                {
                    if (InputManager.instance.CheckIfInputLeftIsPressed())
                    {
                        currentDirectionKey = Direction.Left;
                    }
                    else
                    {
                        currentDirectionKey = null;
                    }
                }
            }

            // A window decays only while its key is up, so holding the key freezes it.
            if (!InputManager.instance.CheckIfInputLeftIsPressed())
            {
                if (doubleTapTimerLeft > 0f)
                {
                    doubleTapTimerLeft -= deltaTime;
                }
            }

            if (!InputManager.instance.CheckIfInputRightIsPressed())
            {
                if (doubleTapTimerRight > 0f)
                {
                    doubleTapTimerRight -= deltaTime;
                }
            }

            // Set after the decay above, so the release frame starts with the full 0.16 s.
            // Example: tap left, release, press left again 0.1 s later, and doubleTapIsDown is
            // set.
            if (InputManager.instance.CheckIfInputLeftWasReleased())
            {
                doubleTapTimerLeft = DOUBLE_TAP_WINDOW_TIMER;
            }
            if (InputManager.instance.CheckIfInputRightWasReleased())
            {
                doubleTapTimerRight = DOUBLE_TAP_WINDOW_TIMER;
            }

            // Not cleared in RunTurn, so a run input latched before the turn is kept while no key
            // is held in that state.
            if(currentDirectionKey == null)
            {
                if(!(_state == State.RunTurn))
                {
                    doubleTapIsDown = false;
                }
            }
        }
        
        /// <summary>
        /// Takes the held key only from the IsPressed checks, so right wins when both are held.
        /// Double taps are detected after the release windows have been refreshed.
        /// </summary>
        void UpdateKeyBkp(float deltaTime)
        {
            if (InputManager.instance.CheckIfInputLeftIsPressed())
            {
                currentDirectionKey = Direction.Left;
            }
            else
            {
                if (doubleTapTimerLeft > 0f)
                {
                    doubleTapTimerLeft -= deltaTime;
                }
                if (InputManager.instance.CheckIfInputRightIsPressed())
                {
                    currentDirectionKey = Direction.Right;
                }
                else
                {
                    currentDirectionKey = null;
                }
            }

            if (InputManager.instance.CheckIfInputRightIsPressed())
            {
                currentDirectionKey = Direction.Right;
            }
            else
            {
                if(doubleTapTimerRight > 0f)
                {
                    doubleTapTimerRight -= deltaTime;
                }
                if (InputManager.instance.CheckIfInputLeftIsPressed())
                {
                    currentDirectionKey = Direction.Left;
                }
                else
                {
                    currentDirectionKey = null;
                }
            }

            if (InputManager.instance.CheckIfInputLeftWasReleased())
            {
                doubleTapTimerLeft = DOUBLE_TAP_WINDOW_TIMER;
            }
            if (InputManager.instance.CheckIfInputRightWasReleased())
            {
                doubleTapTimerRight = DOUBLE_TAP_WINDOW_TIMER;
            }


            if (InputManager.instance.CheckIfInputLeftWasPressed())
            {
                if (doubleTapTimerLeft > 0f)
                {
                    doubleTapIsDown = true;
                }
            } else if (InputManager.instance.CheckIfInputRightWasPressed())
            {
                if (doubleTapTimerRight > 0f)
                {
                    doubleTapIsDown = true;
                }
            }

            if (currentDirectionKey == null)
            {
                if(!(_state == State.RunTurn))
                {
                    doubleTapIsDown = false;
                }
            }
        }

        private void UpdateIdle()
        {
            if(timerToRunAgain > 0f)
            {
                timerToRunAgain -= Time.deltaTime;
            }

            // After IDLE_TIME (11 s) of standing, one idle variant plays and the timer is parked
            // at -1. It does not fire again until ChangeState(Idle) resets it to 0.
            if (idleTimer >= 0f)
            {
                idleTimer += Time.deltaTime;

                if (idleTimer >= IDLE_TIME)
                {
                    ChangeAnimToIdleVariant();
                    ResetIdleTimer(-1f);
                }
            }

            rb.velocity = Vector2.zero;

            // Pressing toward the current facing walks or runs; pressing the other way starts a
            // turn instead of flipping at once.
            if (currentDirectionKey != null)
            {
                if (CurrentDirection == currentDirectionKey)
                {
                    if (CheckRunInput())
                    {
                        ChangeState(State.Run);
                    }
                    else
                    {
                        ChangeState(State.Walk);
                    }
                } 
                else 
                {
                    ChangeState(State.WalkTurn);
                }
            }
        }

        private void UpdateWalk()
        {
            if (currentDirectionKey == null)
            {
                ChangeState(State.Idle);
            }
            else if (CurrentDirection == currentDirectionKey)
            {
                // Hitting an obstacle while walking drops to Idle; a run starts mid-walk as soon
                // as CheckRunInput is true.
                if (!CheckIfAbleToMoveInDirection(CurrentDirection))
                {
                    ChangeState(State.Idle);
                }
                else
                {
                    if (CheckRunInput())
                    {
                        ChangeState(State.Run);
                    }
                }
            }
            else
            {
                ChangeState(State.WalkTurn);
            }
        }

        /// <summary>
        /// Releasing the key during a turn completes it, which flips and then goes Idle. Pressing
        /// back toward the old facing cancels it without flipping. Holding the new direction
        /// changes nothing here.
        /// </summary>
        private void UpdateTurn()
        {
            if(currentDirectionKey == null)
            {
                FinishTurn();
            } 
            else if( currentDirectionKey == CurrentDirection)
            {
                CancelTurn();
            }
        }

        /// <summary>
        /// Flips the sprite, then settles in Idle when no key is held or control is unavailable;
        /// otherwise it goes to Run or Walk according to CheckRunInput.
        /// </summary>
        public void FinishTurn()
        {
            FlipDirection();
            if(currentDirectionKey == null || (!isControllable || automatedController.enabled))
            {
                ChangeState(State.Idle);
            } 
            else
            {
                if (CheckRunInput())
                {
                    ChangeState(State.Run);
                }
                else
                {
                    ChangeState(State.Walk);
                }
            }
        }

        public void CancelTurn()
        {
            ChangeState(State.Idle);
        }

        private void UpdateRun()
        {

            runTimer += Time.deltaTime;

            if (currentDirectionKey == null)
            {
                // Example: releasing after 0.3 s of running goes straight to Idle, while releasing
                // after 0.5 s goes to Brake.
                if(runTimer > SPEED_RUNTURNING)
                {
                    ChangeState(State.Brake);
                }
                else
                {
                    ChangeState(State.Idle);
                }
            }
            else if (CurrentDirection == currentDirectionKey)
            {
                if (!CheckIfAbleToMoveInDirection(CurrentDirection))
                {
                    ChangeState(State.Idle);
                }
            }
            else
            {
                // Pressing the opposite key mid-run starts RunTurn; running into an obstacle stops
                // in Idle.
                ChangeState(State.RunTurn);
            }
        }

        private void UpdateBrake()
        {
            // Brake opens a 0.18 s window on entry, so a prompt press returns to Run or RunTurn
            // rather than Walk or WalkTurn. With no key held the state stays Brake.
            if (timerToRunAgain > 0f)
            {
                timerToRunAgain -= Time.deltaTime;
            }
            if(currentDirectionKey != null)
            {
                if (CurrentDirection == currentDirectionKey)
                {
                    if (CheckIfAbleToMoveInDirection(CurrentDirection))
                    {
                        if (!CheckRunInput())
                        {
                            ChangeState(State.Walk);
                        }
                        else
                        {
                            
                            ChangeState(State.Run);
                        }
                    }
                }
                else
                {
                    if (!CheckRunInput())
                    {
                        ChangeState(State.WalkTurn);
                    }
                    else
                    {
                        
                        ChangeState(State.RunTurn);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a candidate list and picks from it uniformly. With the flag unset and the last
        /// variant at 1, only 2 is left, so idleD plays; with the flag set the list is {0, 2}. From
        /// the initial 0, the loop offers both 1 and 2.
        /// </summary>
        void ChangeAnimToIdleVariant()
        {
            List<int> tempIndex = new List<int>();

            if (GlobalFlowchart.GetFlowchart().GetBooleanVariable("General_HasMagicRedBook"))
            {
                tempIndex.Add(0);
            }

            for (int i = 1; i < AnimationName.IDLE_VARIANTS.Length; i++)
            {
                if(i != lastIdleVariantIndex)
                {
                    tempIndex.Add(i);
                }
            }

            int r = UnityEngine.Random.Range(0, tempIndex.Count);

            lastIdleVariantIndex = tempIndex[r];

            anim.Play(AnimationName.IDLE_VARIANTS[lastIdleVariantIndex]);
        }

        /// <summary>
        /// The default 0 restarts the idle count; a negative value disables it until the next
        /// reset.
        /// </summary>
        public void ResetIdleTimer(float time = 0f)
        {
            idleTimer = time;
        }
    

        public Direction CurrentDirection
        {
            get
            {
                // Facing has no separate field: flipX true means Left.
                return sr.flipX ? Direction.Left : Direction.Right;
            }
        }

        public bool CheckRunInput()
        {
            // True while a double tap is latched or while the resume window after a run or brake
            // is still open.
            return doubleTapIsDown || timerToRunAgain > 0f;
        }

        private bool CheckIfAbleToMoveInDirection(Direction direction)
        {
            if (direction == Direction.Left)
            {
                return !colliderLeft.HitObstacle;
            }
            return !colliderRight.HitObstacle;
        }

        public void SetAnimation(string clip)
        {
            // Restarts the clip from time 0 on layer 0 even when it is already playing.
            anim.Play(clip, 0, 0f);
        }

        /// <summary>
        /// Zero until the first Surface contact, which keeps stepSound silent. After leaving a
        /// surface, its value is kept.
        /// </summary>
        float curSurface;
        void OnTriggerStay2D(Collider2D collision)
        {
            Surface surface = collision.GetComponent<Surface>();

            if(surface != null)
            {

                // Surface types not listed here keep the previous value.
                switch (surface.surfaceType)
                {
                    case Surface.SurfaceType.Tile:
                        curSurface = TILE;
                        break;
                    case Surface.SurfaceType.Grass:
                        curSurface = GRASS;
                        break;
                    case Surface.SurfaceType.Dirt:
                        curSurface = DIRT;
                        break;
                    case Surface.SurfaceType.Asphalt:
                        curSurface = ASPHALT;
                        break;
                    case Surface.SurfaceType.Metal:
                        curSurface = METAL;
                        break;
                    case Surface.SurfaceType.Wood:
                        curSurface = WOOD;
                        break;
                }
            }
        }

        #region Sounds

        public void stepSound()
        {
            if (curSurface >= 1)
            {
                FMOD.Studio.EventInstance playerstep = RuntimeManager.CreateInstance(FMODSounds.Instance.footstep);
                playerstep.setParameterValue("Surface", curSurface);
                // OnRun is 1 in Run and RunTurn and 0 in every other state.
                playerstep.setParameterValue("OnRun", _state != State.Run && _state != State.RunTurn ? 0 : 1);
                playerstep.start();
                // Placed at the player's position lowered by its vertical scale; release lets FMOD
                // free the instance once playback ends.
                playerstep.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position - new Vector3(0f, transform.localScale.y, 0f)));
                playerstep.release();
            }
        }

        #endregion

        public void BrakeEnd()
        {
            // The previous state is Brake, so entering Idle here does not reset the resume window.
            ChangeState(State.Idle);
        }

        #region Particle Emitter

        public void EmitRunParticle()
        {
            // The step sound plays on every call, but dust or water particles appear only after
            // 0.3 s of running.
            stepSound();
            if (runTimer > 0.3f)
            {
                if (CurrentDirection == Direction.Right)
                {
                    GetRunParticle().stepRight.Emit(1);
                }
                else
                {
                    GetRunParticle().stepLeft.Emit(1);
                }
            }
        }

        public void EmitRunEndParticle()
        {
            // The threshold is 0.15 s, and the emitter used is the one named for the side opposite
            // the facing.
            if (runTimer > 0.15f)
            {
                if (CurrentDirection == Direction.Left)
                {
                    GetRunParticle().endRight.Emit(1);
                }
                else
                {
                    GetRunParticle().endLeft.Emit(1);
                }
            }
            
        }

        [Header("Run Particle")]
        [SerializeField]
        RunParticle dustParticle;
        [SerializeField]
        RunParticle waterParticle;

        protected RunParticle GetRunParticle()
        {
            int level = WeatherManager.GetWeatherLevel();
            // Water is used only when the weather level is nonzero and weather display is on;
            // otherwise dust.
            if (level == 0 || !WeatherManager.ShowWeather)
            {
                return dustParticle;
            }
            else
            {
                return waterParticle;
            }
        }
        #endregion

        #region Interaction Menu

        bool avaibilityToInteract = true;
        /// <summary>
        /// InteractableObject checks this every frame before it registers or triggers, and any one
        /// of the four conditions blocks interaction.
        /// </summary>
        public bool IsReadyToInteract => avaibilityToInteract && !automatedController.enabled && isControllable && !interactionMenu.IsOpen;

        public void SetAvaibilityToInteract(bool ready)
        {
            avaibilityToInteract = ready;
        }

        public void SetFacingToInteractTo(InteractableObject target)
        {
            // Equal x leaves the facing unchanged; in every case the player is then put in Idle,
            // which also stops movement.
            if (target.transform.position.x < transform.position.x)
            {
                SetDirection(Direction.Left, false);
            }
            else if (target.transform.position.x > transform.position.x)
            {
                SetDirection(Direction.Right, false);
            }
            ChangeState(State.Idle);
        }

        public void OpenInteractionMenu(InteractableObject interactableObject, List<InteractionOptionType> optionTypeList, bool enableCancel, Vector2 offsetPosition, bool changeState = true)
        {
            // The target is registered before the menu opens, and the menu is placed by
            // offsetPosition in local space. The balloon is hidden last, after any facing change.
            charInteract.setInteract(interactableObject);
            this.interactionMenu.transform.localPosition = offsetPosition;
            this.interactionMenu.Open(optionTypeList, enableCancel);

            if (changeState)
            {
                SetFacingToInteractTo(interactableObject);
            }
            
            charInteract.HideIcon();
        }

        #endregion

        #region Effect On Character
        // for now, spacedive flower only
        public void SpacediveFlowerBloom()
        {
            spacediveFlower.Play("bloom");
        }
        public void SpacediveFlowerSetVisibility(bool visible)
        {
            spacediveFlower.gameObject.SetActive(visible);
        }
        #endregion

        public void SetReadyToMove()
        {
            readyToMove = true;
        }
        public void SetNotReadyToMove()
        {
            readyToMove = false;
        }

        #region Turn

        public void notTurning()
        {
        }

        #endregion


        #region Leading

        public bool getControllable()
        {
            return isControllable;
        }

        public void toggleControllable()
        {
            SetControllable(!isControllable);
        }

        public void SetControllable(bool controllable)
        {
            // Losing control forces Idle first, which zeroes speed and readyToMove. The
            // interaction target is cleared in both directions.
            if (!controllable)
            {
                ChangeState(State.Idle);
            }
            
            isControllable = controllable;

            PlayerController.instance.charInteract.clearInteract();
        }

        public bool getPlayerFacingRight()
        {
            return false;
        }
        #endregion
    }
}
