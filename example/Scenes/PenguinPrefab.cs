// The penguin prefab of each type: controller, character capsule, animator, sounds, behaviour tree,
// team circles and hats, the NavMesh agent with its link mover, the shadow, the throw curve and the
// effects it spawns.
using UnityEngine;
using UnityEngine.AI;
using static SceneKit;

public static class PenguinPrefab
{
    /// <summary>
    /// The penguin gets the "Player" tag and layer, and every part is made as a child of the
    /// prefab's root.
    /// </summary>
    public static GameObject Build(int type)
    {
        var go = Prefab("Penguin" + type, typeof(CharacterController), typeof(Animator), typeof(AudioSource),
            typeof(BehaviorDesigner.Runtime.BehaviorTree), typeof(PlayerController), typeof(HatAndCircles));
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        var capsule = go.GetComponent<CharacterController>();
        // The capsule is centred 1 up with height 2, so it spans y 0 to 2, with radius 0.5.
        capsule.center = new Vector3(0f, 1f, 0f);
        capsule.height = 2f;
        capsule.radius = 0.5f;

        Make("AudioSourcePrefab", go.transform, typeof(AudioSource));
        Make("Agent", go.transform, typeof(NavMeshAgent), typeof(AgentLinkMover), typeof(AgentTypeSelector), typeof(ClickToMove));
        Make("Shadow", go.transform, typeof(ConstantDownProjector));

        var pc = go.GetComponent<PlayerController>();
        pc.type = type;
        pc.bezierUpdater = Make("ThrowLine", go.transform, typeof(BezierSpline), typeof(BezierMaster), typeof(BezierUpdater))
            .GetComponent<BezierUpdater>();
        // The throw curve rises to a height of 8 and ends at the ThrowLineEnd marker.
        pc.bezierUpdater.height = 8f;
        pc.bezierUpdater.throwLineEnd = Make("ThrowLineEnd", go.transform).transform;
        pc.arrow = Make("Arrow", go.transform);
        pc.snowWalkFx = Make("SnowWalkFx", go.transform, typeof(ParticleSystem));
        pc.dizzinessFx = Make("DizzinessFx", go.transform, typeof(ParticleSystem));
        // Only type 4 gets a snowball shot point, 1.5 up and 1 ahead, and the fire effect.
        if (type == 4)
        {
            Make("SnowBallShotPosition", go.transform).transform.localPosition = new Vector3(0f, 1.5f, 1f);
            Make("FX_SnowBallFire", go.transform, typeof(Animator));
        }

        // There are two Standard materials, and the body starts with the normal one.
        pc.normalMaterial = new Material(Shader.Find("Standard")) { name = "Penguin" };
        pc.choosenMaterial = new Material(Shader.Find("Standard")) { name = "PenguinChosen" };
        pc.skinMeshRender = Make("Body", go.transform, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
        pc.skinMeshRender.sharedMaterial = pc.normalMaterial;

        // Each sound field gets its own new AudioClip, so none of them is null.
        pc.beHitClip1 = new AudioClip();
        pc.beHitClip2 = new AudioClip();
        pc.beHitClip3 = new AudioClip();
        pc.hitGroundClip = new AudioClip();
        pc.jumpClip = new AudioClip();
        pc.jump2Clip = new AudioClip();
        pc.sprintClip = new AudioClip();
        pc.throwFishClip = new AudioClip();
        pc.throwSnowBallClip = new AudioClip();
        pc.beSnowBallHit = new AudioClip();
        pc.snowBallDissnessClip = new AudioClip();
        pc.boomAttackDissnessClip = new AudioClip();
        pc.boomAttackClip = new AudioClip();

        // Effect names carry the type number, so type 2's "BeHitFx" is the prefab "BeHitFx2" and
        // each type has its own set.
        pc.beHitFx = Fx(type, "BeHitFx");
        pc.attackFx = Fx(type, "AttackFx");
        pc.hitGroundFx = Fx(type, "HitGroundFx");
        pc.jumpFx = Fx(type, "JumpFx");
        pc.boomAttackFx = Fx(type, "BoomAttackFx");
        pc.antiAttackFx = Fx(type, "AntiAttackFx");
        pc.hatFx = Fx(type, "HatFx");
        pc.rebornFx = Fx(type, "RebornFx");
        // Each type has its own snowball: a 0.5 trigger box with a Rigidbody and the type's hit
        // effect.
        var snowBall = Prefab("SnowBall" + type, typeof(BoxCollider), typeof(Rigidbody), typeof(SnowBall));
        snowBall.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        snowBall.GetComponent<BoxCollider>().isTrigger = true;
        snowBall.GetComponent<SnowBall>().hitFx = Fx(type, "SnowBallHitFx");
        // A lump of the splash hangs still for a moment, then falls.
        Make("Lump", snowBall.GetComponent<SnowBall>().hitFx.transform, typeof(Rigidbody), typeof(DelayRigidbodyActive));
        pc.snowBallPrefab = snowBall;

        var circles = go.GetComponent<HatAndCircles>();
        circles.team1Circle = Make("Team1Circle", go.transform, typeof(MeshRenderer));
        circles.team2Circle = Make("Team2Circle", go.transform, typeof(MeshRenderer));
        circles.controlCircle = Make("ControlCircle", go.transform, typeof(MeshRenderer));
        circles.controlCircle.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Circle" };
        // The head point sits 2 up, at the top of the capsule, and holds Hat0 to Hat16, all off.
        circles.headPosTransform = Make("Head", go.transform).transform;
        circles.headPosTransform.localPosition = new Vector3(0f, 2f, 0f);
        for (int i = 0; i < 17; i++)
        {
            Off(Make("Hat" + i, circles.headPosTransform));
        }
        return go;
    }

    static GameObject Fx(int type, string name)
    {
        return StageScene.Fx(name + type);
    }
}
