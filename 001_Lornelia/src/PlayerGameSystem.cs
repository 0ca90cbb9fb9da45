/*
 * Drives one round as a state machine that goes from Start to Playing to End. After the VR rig is
 * ready, InitializeRoutine shows the start UI and hands the rig to the human player. It then polls
 * gamepads each Update so cats can be claimed by pressing A. Once at least one cat is assigned,
 * Space or Start calls StartGame, which starts DinnerTimerSystem and activates cats and
 * checklists. EndGame deactivates them and shows the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lornelia;
using Lornelia.VR;

[Dependencies(typeof(VRRigGameSystem))]
public class PlayerGameSystem : MonoBehaviour, IGameSystem
{
    public event System.Action OnGameStarted;

    [SerializeField] private float gameDuration = 300; // 5 mins

    [SerializeField] private HumanPlayer humanPlayer;

    [SerializeField] private List<CatPlayer> catPlayers;

    public HumanPlayer Human => humanPlayer;
    /// <summary>
    /// Builds a new array from the list on each access.
    /// </summary>
    public CatPlayer[] CatPlayers => catPlayers.ToArray();
    public bool IsInitialized { get; private set; }
    public bool IsGameStarted { get; private set; }
    public bool IsAssigningGamepads { get; private set; }
    public GameState GameState { get; private set;}

    /// <summary>
    /// Counts assigned cats and is also the index of the next cat to receive a pad.
    /// </summary>
    private int numAssigned = 0;
    /// <summary>
    /// Indexed by gamepad, not by cat: slot 0 is pad One, 1 is Two, 2 is Three.
    /// </summary>
    private bool[] isAssigned;

    private PlayerChecklistUI[] checklistUIs;

    public void Initialize()
    {
        StartCoroutine(InitializeRoutine());
    }

    private IEnumerator InitializeRoutine()
    {
        VRRigGameSystem vrRigSystem = Game.GetSystem<VRRigGameSystem>();
        // Waits so that ActiveVRRig is set before it is given to the human player.
        while (!vrRigSystem.IsVRRigInitialized)
        {
            yield return null;
        }

        GameState = GameState.Start;

        GameStartUI.Instance.Show();
        GameEndUI.Instance.Hide();

        checklistUIs = FindObjectsOfType<PlayerChecklistUI>();
        foreach (PlayerChecklistUI ui in checklistUIs)
        {
            ui.Hide();
        }

        humanPlayer.SetVRRig(vrRigSystem.ActiveVRRig);

        IsInitialized = true;

        // The assignment loop reads slots 0 to 2, so this assumes at least three cat players.
        isAssigned = new bool[CatPlayers.Length];

        IsAssigningGamepads = true;
        Debug.Log("== ASSIGN CONTROLLERS BY PRESSING A, START GAME BY PRESSING START OR SPACE ==");


        UnityPostCallback.Add(EUnityCallback.Update, OnGamepadAssignUpdate);

    }

    private bool OnGamepadAssignUpdate()
    {
        if (numAssigned < CatPlayers.Length)
        {
            
            // Cats are filled in press order. For example, if pad Two presses A first, cat 0 gets
            // pad Two, numAssigned becomes 1, and the log reads "cat 1".
            if (!isAssigned[0] && GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.One))
            {
                CatPlayers[numAssigned].AssignGamepadIndex(GamepadInput.GamePad.Index.One);
                isAssigned[0] = true;
                GameStartUI.Instance.AssignPlayer(numAssigned);
                numAssigned++;
                Debug.Log("== Assigned controller ONE to cat " + numAssigned);
            }

            if (!isAssigned[1] && GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.Two))
            {
                CatPlayers[numAssigned].AssignGamepadIndex(GamepadInput.GamePad.Index.Two);
                isAssigned[1] = true;
                GameStartUI.Instance.AssignPlayer(numAssigned);
                numAssigned++;
                Debug.Log("== Assigned controller TWO to cat " + numAssigned);
            }

            if (!isAssigned[2] && GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.Three))
            {
                CatPlayers[numAssigned].AssignGamepadIndex(GamepadInput.GamePad.Index.Three);
                isAssigned[2] = true;
                GameStartUI.Instance.AssignPlayer(numAssigned);
                numAssigned++;
                Debug.Log("== Assigned controller THREE to cat " + numAssigned);
            }

          
        }

        // Starting needs at least one assigned cat. Returning false after StartGame drops this
        // callback, so later presses are not read.
        if (numAssigned >= 1)
        {
            if (Input.GetKeyDown(KeyCode.Space) || GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.Start, GamepadInput.GamePad.Index.Any))
            {
                StartGame();
                return false;
            }
        }

        return true;
    }

    public void StartGame()
    {
        // Only a game still in Start can begin, so repeated Start presses or calls are ignored.
        if(GameState != GameState.Start)
        {
            return;
        }

        GameState = GameState.Playing;

        IsAssigningGamepads = false;
        IsGameStarted = true;
        Debug.Log("== GAME STARTED ==");

        GameStartUI.Instance.Hide();

        OnGameStarted?.Invoke();

        // The timer ends the game with a cat win once gameDuration seconds have passed.
        Game.GetSystem<DinnerTimerSystem>().SetAndStartTimer(gameDuration);

        foreach (CatPlayer cat in CatPlayers)
        {
            cat.Active = true;
        }

        foreach (PlayerChecklistUI ui in checklistUIs)
        {
            ui.Show();
        }

    }

    public void EndGame(bool catsWon)
    {
        // Only a running game can end, so the timer and debug keys cannot trigger a second ending.
        if(GameState != GameState.Playing)
        {
            return;
        }

        GameState = GameState.End;

        foreach (CatPlayer cat in CatPlayers)
        {
            cat.Active = false;
        }

        foreach (PlayerChecklistUI ui in checklistUIs)
        {
            ui.Hide();
        }

        // catsWon chooses which result the end screen shows.
        GameEndUI.Instance.Show(catsWon);
    }

    public void Dispose()
    {
        // Removes the assignment loop in case the game never started.
        UnityPostCallback.Remove(EUnityCallback.Update, OnGamepadAssignUpdate);
    }
}
