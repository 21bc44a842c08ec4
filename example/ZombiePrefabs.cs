/*
 * Add builds each prefab under a Resources asset path made from its type name. It sets the agent's
 * type flags by comparing the name, gives the root a capsule, an Animator and a NavMeshAgent, and
 * places two skinned meshes and seven body parts under a Hips child. Part creates each body part
 * through Child and returns its Zombie_Damager component, so that Add can attach its effect
 * materials.
 */
using UnityEngine;

/// <summary>
/// One zombie prefab per zombie type under "Zombies/&lt;type&gt;": an enemy agent with two skinned
/// meshes, a low capsule at its feet, and shootable body parts whose surfaces name their effects.
/// </summary>
public static class ZombiePrefabs
{
    /// <summary>
    /// Each name is both the asset path and the text tested for the flags, so "Civiliian" here must
    /// match the test in Add.
    /// </summary>
    static readonly string[] Types = { "Doctor", "Worker", "Office", "Sport", "Homeless", "Military", "Civiliian", "Police" };

    public static void AddAll()
    {
        foreach (string type in Types)
        {
            Add(type);
        }
    }

    static void Add(string type)
    {
        GameObject root = Resources.CreateAsset("Zombies/" + type);
        AI_Agent_Enemy agent = root.AddComponent<AI_Agent_Enemy>();
        agent.FireSparks = new PhysicMaterial("BurnSparks");
        // Each type sets exactly one flag except "Homeless", which sets none.
        agent.isDoctor = type == "Doctor";
        agent.isWorker = type == "Worker";
        agent.isOffice = type == "Office";
        agent.isSport = type == "Sport";
        agent.isMilitary = type == "Military";
        agent.isCivillian = type == "Civiliian";
        agent.isPolice = type == "Police";

        // Only as high as the feet, so that shots reach the body parts.
        CapsuleCollider capsule = root.AddComponent<CapsuleCollider>();
        // The capsule is centred 0.05 above the root and is 0.1 high.
        capsule.center = new Vector3(0f, 0.05f, 0f);
        capsule.radius = 0.3f;
        capsule.height = 0.1f;
        root.AddComponent<Animator>();
        root.AddComponent<NavMeshAgent>().speed = 1.2f;

        // Body part positions are relative to the hips at 0.95. For example, the head sits at 0.95
        // + 0.75 = 1.7 and the legs at 0.95 - 0.5 = 0.45.
        Transform hips = Child(root.transform, "Hips", new Vector3(0f, 0.95f, 0f));
        Skin(root.transform, "Body_Mesh", hips);
        Skin(root.transform, "Head_Mesh", hips);

        Zombie_Head head = Part<Zombie_Head>(hips, "Head", new Vector3(0f, 0.75f, 0f), new Vector3(0.25f, 0.25f, 0.25f));
        head.HeadBlowEffect = new PhysicMaterial("HeadExplode");
        head.ShootOffEffect = new PhysicMaterial("LimbOff");

        // The sign mirrors x: the left arm sits at -0.3 and the right arm at 0.3.
        foreach (var side in new[] { ("Left", -1f), ("Right", 1f) })
        {
            Zombie_Arm arm = Part<Zombie_Arm>(hips, side.Item1 + "Arm", new Vector3(0.3f * side.Item2, 0.3f, 0f), new Vector3(0.12f, 0.6f, 0.12f));
            arm.ShootOffEffect = new PhysicMaterial("LimbOff");
            arm.Blow = new PhysicMaterial("LimbBurst");

            Zombie_Leg leg = Part<Zombie_Leg>(hips, side.Item1 + "Leg", new Vector3(0.1f * side.Item2, -0.5f, 0f), new Vector3(0.15f, 0.7f, 0.15f));
            leg.ShootOffEffect = new PhysicMaterial("LimbOff");
            leg.Blow = new PhysicMaterial("LimbBurst");
        }

        Part<Zombie_Body>(hips, "Spine", new Vector3(0f, 0.35f, 0f), new Vector3(0.4f, 0.5f, 0.25f)).Blow = new PhysicMaterial("BodyBurst");
        Part<Zombie_Pelvis>(hips, "Pelvis", Vector3.zero, new Vector3(0.35f, 0.2f, 0.2f));
    }

    static Transform Child(Transform parent, string name, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent);
        // Because the position is set after parenting, it is always relative to the parent.
        child.localPosition = localPosition;
        return child;
    }

    static void Skin(Transform parent, string name, Transform rootBone)
    {
        SkinnedMeshRenderer skin = Child(parent, name, Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
        skin.rootBone = rootBone;
        // The shader is looked up by its name.
        skin.sharedMaterial = new Material(Shader.Find("Zombie"));
    }

    /// <summary>
    /// A body part tagged as the enemy, whose box collider's surface "Blood" names the hit effect.
    /// </summary>
    static T Part<T>(Transform hips, string name, Vector3 localPosition, Vector3 size) where T : Zombie_Damager
    {
        GameObject part = Child(hips, name, localPosition).gameObject;
        // The "Enemy" tag is what AI_Agent's trigger test looks for.
        part.tag = "Enemy";
        BoxCollider box = part.AddComponent<BoxCollider>();
        box.size = size;
        // Each part gets its own material named "Blood".
        box.sharedMaterial = new PhysicMaterial("Blood");
        return part.AddComponent<T>();
    }
}
