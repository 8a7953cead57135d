/*
 * Runs a stealth minigame in which teachers cycle through looking states while the player moves a
 * separate character. StartMinigame activates the scene, resets each teacher to searching and
 * places the character. Update then steps the character and every teacher each frame, and ends the
 * game when the character is exposed while its teacher is looking behind.
 */
using UnityEngine;
using Fungus;
using com.alvaren.asftu;

public class MinigameStealth : MonoBehaviour
{
    public MinigameStealthAtmaController atma;

    public MinigameStealthTeacherController[] teacherList;

    public enum State
    {
        Playing,
        Lose,
    }
    private State state;

    public Flowchart flowchart;
    Vector3 initialPos;
    public void Start()
    {

    }

    public void StartMinigame(bool init)
    {
        this.enabled = true;
        gameObject.SetActive(true);
        atma.gameObject.SetActive(true);
        PlayerController.instance.gameObject.SetActive(false);

        for (int i = 0; i < teacherList.Length; i++)
        {
            teacherList[i].ChangeStateToSearch(3.5f);
        }
        state = State.Playing;

        // On init the current player position is stored, and later calls with init false put the
        // character back at that saved start.
        if (init)
        {
            initialPos = PlayerController.instance.transform.position;
        }
        atma.transform.position = initialPos;

        IngameTouchControllerManager.Instance.showBookButton = false;
    }
    public void Update()
    {
        if (state == State.Playing)
        {
            atma.UpdateDefault(Time.deltaTime);
            // The hidden world player follows the minigame character so their positions stay in
            // sync.
            PlayerController.instance.transform.position = atma.transform.position;

            for (int i = 0; i < teacherList.Length; i++)
            {
                MinigameStealthTeacherController teacher = teacherList[i];

                teacher.UpdateDefault(Time.deltaTime);
            }

            // The icon is on only when CheckIfExposed found a teacher area this frame, so
            // inTeacherArea is set here. Switching to Lose stops further updates and fires the
            // Lose block once.
            if (atma.exposedIcon.activeInHierarchy)
            {
                if (atma.inTeacherArea.state == MinigameStealthTeacherController.State.LookBehind)
                {
                    state = State.Lose;
                    flowchart.ExecuteBlock("Lose");
                }
            }
        }
    }
}
