// The mini game screen's prefab as the editor made it: the camera on its own root, the controller's
// two sticks (no touch area: every touch counts), the shooting character with its cursor, body parts
// and ball, and the court: the goal with its ring and target (tag Goal) and the floor (tag Floor).
using UnityEngine;

public static class MiniGameScene
{
	public static void Prepare()
	{
		GameObject prefab = Resources.Load<GameObject>("Scene_MiniGame");
		Transform root = prefab.transform;
		MiniGameManager manager = prefab.GetComponent<MiniGameManager>();
		manager.GetStageCamera().transform.SetParent(StandInPlayer.CreateChild(root, "cameraRoot").transform, false);

		ControllerManager controller = prefab.GetComponent<ControllerManager>();
		Scenes.SetField(controller, "touchArea", null);
		var sticks = new ControllerManager.StickObj[2];
		for (int i = 0; i < sticks.Length; i++)
		{
			Transform back = StandInPlayer.CreateChild(root, "stick" + i).transform;
			sticks[i] = new ControllerManager.StickObj { back = back, stick = StandInPlayer.CreateChild(back, "stick").transform,
				button = StandInPlayer.CreateChild(back, "button").transform, btnText = StandInPlayer.CreateChild(back, "text", typeof(TMPro.TextMeshPro)).GetComponent<TMPro.TextMeshPro>() };
		}
		Scenes.SetField(controller, "stickObj", sticks);

		GameObject goal = StandInPlayer.CreateChild(root, "goal", typeof(GoalScript));
		GameObject ring = StandInPlayer.CreateChild(goal.transform, "ring", typeof(MiniGameGoalRing));
		GameObject target = StandInPlayer.CreateChild(ring.transform, "target", typeof(MiniGameTarget), typeof(BoxCollider));
		target.tag = "Goal";
		target.transform.localPosition = new Vector3(0f, 3f, 5f);
		StandInPlayer.CreateChild(root, "floor", typeof(BoxCollider)).tag = "Floor";

		MiniGameBall ball = StandInPlayer.CreateChild(root, "ball", typeof(MiniGameBall), typeof(Rigidbody), typeof(SphereCollider)).GetComponent<MiniGameBall>();
		ball.gameObject.tag = "Ball";
		Scenes.SetField(ball, "targetCollider", new[] { target.GetComponent<BoxCollider>() });
		Scenes.SetField(ball, "reserveTargetCollider", new[] { StandInPlayer.CreateChild(ring.transform, "reserve", typeof(BoxCollider)).GetComponent<BoxCollider>() });

		MiniGameCharacter chara = prefab.GetComponentInChildren<MiniGameCharacter>(true);
		Scenes.SetField(chara, "ball", ball);
		var parts = new MeshRenderer[9];
		for (int i = 0; i < parts.Length; i++) parts[i] = StandInPlayer.CreateChild(chara.transform, "part" + i, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		Scenes.SetField(chara, "bodyParts", new MiniGameCharacter.BodyParts { rendererList = parts });
		Scenes.Link(prefab);
	}

	/// A serialized or private field the screen reads (what it shows).
	public static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
}
