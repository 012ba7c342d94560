// The gacha screen's prefab as the editor made it: what Scene_Gacha, its capsules, the shooting
// character and GachaResult read (arrays, the parts the code reaches through parents and children).
using UnityEngine;

public static class GachaScene
{
	public static void Prepare()
	{
		GameObject prefab = Resources.Load<GameObject>("Scene_Gacha");
		Scene_Gacha scene = prefab.GetComponent<Scene_Gacha>();

		// capsules: a body with its own Rigidbody and collider, the lids, two move anchors, the aura
		// (its particles under it) and the shot effect
		foreach (GachaCapsule capsule in Scenes.Array<GachaCapsule>(scene, "capsuleObj", Scene_Gacha.FIVE))
		{
			capsule.Rigid = capsule.gameObject.AddComponent<Rigidbody>();
			capsule.gameObject.AddComponent<SphereCollider>();
			Get<GameObject>(capsule, "lowerLid").AddComponent<MeshRenderer>();
			Scenes.Array<Transform>(capsule, "moveAnchor", 2);
			StandInPlayer.CreateChild(Scenes.Array<ParticleSystem>(capsule, "rareEffect", 2)[0].transform, "aura");
		}
		Scenes.Array<GameObject>(scene, "rareCutinMask", 2);
		Scenes.Array<TMPro.TextMeshPro>(scene, "charaNameText", 2);
		// each gacha button sits on its own anchor (which follows the name text)
		foreach (tk2dButtonController button in Scenes.Array<tk2dButtonController>(scene, "gachaBtnList", 2))
			button.transform.SetParent(StandInPlayer.CreateChild(prefab.transform, "anchor_" + button.name).transform, false);
		Scenes.SetField(scene, "charaUniform", StandInPlayer.CreateChild(prefab.transform, "cutinChara", typeof(CharaUniform)).GetComponent<CharaUniform>());

		// the result: item, uniform and formation roots; the item plate and the uniform and formation
		// under their roots; the status panel holding its text and back; the formation's players
		GameObject resultObj = StandInPlayer.CreateChild(prefab.transform, "result", typeof(GachaResult));
		GachaResult result = resultObj.GetComponent<GachaResult>();
		Scenes.SetField(scene, "result", result);
		Transform[] roots = Scenes.Array<Transform>(result, "rootObjOperation", 3);
		Transform plate = StandInPlayer.CreateChild(roots[0], "plateAnchor").transform;
		Get<MeshRenderer>(result, "itemPlate").transform.SetParent(plate, false);
		Scenes.SetField(result, "uniformObj", StandInPlayer.CreateChild(roots[1], "uniform", typeof(CharaUniform)).GetComponent<CharaUniform>());
		GameObject field = Get<GameObject>(result, "formationFieldObj");
		field.transform.SetParent(roots[2], false);
		Transform status = StandInPlayer.CreateChild(resultObj.transform, "status").transform;
		Get<Component>(result, "itemStatusText").transform.SetParent(status, false);
		Get<Component>(result, "itemStatusBack").transform.SetParent(status, false);
		Scenes.Array<ParticleSystem>(result, "openEffect", 3);
		Scenes.Array<tk2dSprite>(result, "rareStar", 3);
		Scenes.Array<GameObject>(result, "uniformPanels", Scene_Gacha.FIVE);
		Scenes.Array<GameObject>(result, "formationPanels", Scene_Gacha.FIVE);
		foreach (PositionCheckPlayerData player in Scenes.Array<PositionCheckPlayerData>(result, "playerObj", 5))
			player.transform.SetParent(field.transform, false);
		Get<GameObject>(result, "active").SetActive(false);
		Get<Transform>(result, "fiveAnchor").gameObject.SetActive(false);
		Scenes.Link(prefab);
		Get<ObjectStress>(result, "pointGetBt").enabled = false;	// the point button stretches once shown

		// the shooting character: a body with a Rigidbody, its nine parts, the ball it holds
		GachaCharacter chara = prefab.GetComponentInChildren<GachaCharacter>(true);
		chara.gameObject.AddComponent<Rigidbody>();
		Get<Transform>(chara, "ballTrans").gameObject.AddComponent<Rigidbody>();
		var parts = new MeshRenderer[9];
		for (int i = 0; i < parts.Length; i++) parts[i] = StandInPlayer.CreateChild(chara.transform, "part" + i, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		Scenes.SetField(chara, "bodyParts", new GachaCharacter.BodyParts { rendererList = parts });
	}

	/// A serialized or private field the screen reads (what it shows).
	public static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
}
