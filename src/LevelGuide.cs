/*
 * Runs the newbie guide overlay in the first two levels. It hides chosen controls, both this
 * object's own and the same-named ones on the GameController, and plays the BattleGuide animation.
 * It then either disables itself after a delay or opens the step-by-step gameplay guide. In every
 * other case it disables itself at once. The button listener pages through the step images and
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;
using TelriNex.Utility;

public class LevelGuide : MonoBehaviour
{

    Animator animator;
    GameController gameController;
    public GameObject MoveJoystick;
    public GameObject SwitchBtn;
    public GameObject ThrowJoystick;
    public GameObject AttackBtn;
    public GameObject JumpBtn;
    public GameObject TopPanel;
    public GameObject gamePlayGuide;//游戏引导
    public GameObject[] gamePlayGuideImgs;//分步骤的游戏引导
    public GameObject[] gamePlayGuideTexts;//分步骤的文本引导
    public Button gamePlayGuideBtn;
    /// <summary>
    /// This starts at 1, so the first click shows element 1; element 0 is never turned on by this
    /// script.
    /// </summary>
    int currentGamePlayGuideIndex = 1;
   
    void Start()
    {
        gameController = GameObject.FindObjectOfType<GameController>();
        animator = GetComponent<Animator>();

        gamePlayGuideBtn.onClick.AddListener(() =>
        {
            // Clicks with index 1, 2 and 3 show those steps. On the fourth click the index is 4,
            // which closes both the overlay and the step guide.
            if (currentGamePlayGuideIndex >= 4)
            {//点击了第3次之后结束
                gameObject.SetActive(false);
                gamePlayGuide.SetActive(false);
            }
            else
            {
                foreach (GameObject obj in gamePlayGuideImgs)
                {
                    obj.SetActive(false);
                }
                foreach (GameObject obj in gamePlayGuideTexts)
                {
                    obj.SetActive(false);
                }
                // Each array needs at least 4 entries, because indices 1 to 3 are used.
                gamePlayGuideTexts[currentGamePlayGuideIndex].SetActive(true);
                gamePlayGuideImgs[currentGamePlayGuideIndex].SetActive(true);
                currentGamePlayGuideIndex++;
            }

        });

        if (GameController.isNewbieGuide_Level1() || GameController.isNewbieGuide_Level2())
        {
            if (gameController.levelType == LevelType.level1_1 && GameController.isNewbieGuide_Level1())//新手引导-1
            {
                //发送GA事件
                GAManager.Instance.GANewBieGuideLevel1();

                GameController.setNewbieGuide_Level1();

                MoveJoystick.SetActive(true);
                SwitchBtn.SetActive(false);
                gameController.SwitchBtn.SetActive(false);
                ThrowJoystick.SetActive(false);
                gameController.ThrowJoystick.SetActive(false);
                AttackBtn.SetActive(false);
                gameController.SprintBtn.transform.parent.gameObject.setActiveByMove(false);
                TopPanel.SetActive(false);
                gameController.TopPanel.SetActive(false);
                animator.Play("BattleGuide", 0, 0f);

                // After 9 seconds only the overlay hides, and the controls turned off above stay
                // off.
                MovementEffects.Timing.CallDelayed(9f, () =>
                {
                    gameObject.SetActive(false);
                });
            }

            else if (gameController.levelType == LevelType.level1_2 && GameController.isNewbieGuide_Level2())
            {//新手引导-2
                // Level 1_2 depends on the game turn. On turn 1, after 10 seconds, it restores the
                // top panel and throw joystick and opens the step guide, whose pages are driven by
                // the button.
                if (GameController.getGameTurn() == 1)
                {
                    MoveJoystick.SetActive(false);
                    SwitchBtn.SetActive(false);
                    AttackBtn.SetActive(false);
                    gameController.SprintBtn.transform.parent.gameObject.setActiveByMove(false);
                    JumpBtn.SetActive(false);
                    gameController.TopPanel.SetActive(false);
                    gameController.ThrowJoystick.SetActive(false);
                    animator.Play("BattleGuide", 0, 0f);

                    MovementEffects.Timing.CallDelayed(10f, () =>
                    {
                        gameController.TopPanel.SetActive(true);
                        gameController.ThrowJoystick.SetActive(true);

                        gamePlayGuide.SetActive(true);
                    });

                    GAManager.Instance.GANewBieGuideLevel2();
                }
                else if (GameController.getGameTurn() == 2)
                {
                    MoveJoystick.SetActive(false);
                    ThrowJoystick.SetActive(false);
                    JumpBtn.SetActive(false);
                    TopPanel.SetActive(false);
                    animator.Play("BattleGuide", 0, 0f);

                    // The level 2 guide is only marked through this call on turn 2, after turn 1
                    // has already shown it.
                    GameController.setNewbieGuide_Level2();

                    MovementEffects.Timing.CallDelayed(10f, () =>
                    {
                        gameObject.SetActive(false);
                    });
                }
                else
                {
                    // On any turn other than 1 or 2, the guide hides at once.
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }

        }

        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }
}
