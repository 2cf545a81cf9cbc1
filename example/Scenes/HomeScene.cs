// Builds "Home2": the stage (GameController on the home level) where the saved penguins come out,
// the button to the map, the furniture awards, and the hats panel whose buttons drag hats onto the stage.
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using UnityEngine.AI;
using static SceneKit;

public static class HomeScene
{
    public static void Build()
    {
        var spawns = new[] { new Vector3(-4f, 0f, 0f), new Vector3(-2f, 0f, 3f), new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 3f), new Vector3(4f, 0f, 0f) };
        GameController gc = StageScene.Build(LevelType.main, spawns, spawns);
        var toMap = Button("MapBtn", gc.TopPanel.transform.parent, 1800f, 100f).gameObject.AddComponent<ClickCall>();
        toMap.target = gc.gameObject;
        toMap.method = "GotoMapScene";

        // The stage spans the camera's limits: it lies under every point of the hats panel that the
        // camera shows on a 16:9 or 4:3 screen, so a hat let go lands, with room for the penguin
        // that runs to it.
        var floor = Make("Stage", null, typeof(BoxCollider), typeof(NavMeshSurface), typeof(NavMeshBake));
        floor.transform.position = new Vector3(0f, -0.5f, 0f);
        floor.GetComponent<BoxCollider>().size = new Vector3(120f, 1f, 120f);

        // One object per furniture award, named "<kind>_<kind>_<id>".
        Transform awards = Make("Awards", null, typeof(AwardsManager)).transform;
        for (int i = 0; i <= 22; i++)
        {
            Make("Furniture_Award_" + i, awards).transform.position = new Vector3(-18f + i * 1.6f, 0f, 15f);
        }

        // The hats panel: a canvas lying flat above the stage, so that a hat let go over a point of
        // the stage appears above it and falls. Hat buttons 1..17 each lock until the hat is owned.
        var panel = Canvas("HatsPanelUI");
        panel.gameObject.AddComponent<HatsManager>();
        panel.transform.position = new Vector3(0f, 6f, 0f);
        panel.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Transform content = Ui("Content", Ui("BG", panel.transform, typeof(UnityEngine.UI.Image)).transform).transform;
        var hats = new GameObject[17];
        for (int i = 0; i < 17; i++)
        {
            hats[i] = Prefab("Hat" + i, typeof(BoxCollider));
            hats[i].layer = LayerMask.NameToLayer("Hat");
            hats[i].GetComponent<BoxCollider>().size = new Vector3(1f, 0.6f, 1f);
        }
        for (int i = 1; i <= 17; i++)
        {
            var button = Ui("Btn_Hat_" + i, content, typeof(UnityEngine.UI.Image), typeof(DragableHat));
            Ui("Locking", button.transform, typeof(UnityEngine.UI.Image));
            var drag = button.GetComponent<DragableHat>();
            drag.index = i - 1;
            drag.hats = hats;
        }

        Make("Home", null, typeof(Home));
        foreach (GameObject prefab in gc.prefabPlayers)
        {
            prefab.GetComponent<BehaviorTree>().rootTask = HatTree();
        }
    }

    // Home penguins go for a hat on the ground that they don't wear; while the hats panel is open
    // with no hat down they stand and wait for one; else they idle.
    static Task HatTree()
    {
        var hat = new SharedGameObject();
        return Sel(Seq(AbortType.None, new HasHatsOnGround(), new SelectHat { target = hat },
            new FollowTarget { target = hat, moveDistance = 0.5f }),
            Seq(AbortType.Self, new HasHatPanelOpen(), new StandIdle()), new IdleAction());
    }
}
