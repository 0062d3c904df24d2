// The adventure level's world: an interactive statue, a key chest (an interactive object whose drop is the key), a
// bush the pet walks through (trigger object), a door that wants the key, the teleporter behind it and the level exit.
// Walk-in objects are triggers on layer 2, so taps pass through them to the ground.
using UnityEngine;

public static partial class Scenes
{
	static partial void LevelWorld(LevelParts l)
	{
		Transform Fx(string n) => Prefab(Shape(n, null, Vector3.zero, Vector3.one * 0.5f)).transform;
		GameObject Interactive(string n, Vector3 pos, params Transform[] drops)
		{
			GameObject o = Shape(n, l.World, pos, new Vector3(1, 1.5f, 1), true, "Interactive");
			Anim(o, Clip(n + "Touch"));
			Add<InteractiveObject>(o, i =>
			{
				i.Explosion = l.Explosion[0]; i.PickUp = drops; i.anim = o.animation.clip; i.particleFX = Fx(n + "FX");
				i.emitLocation = o.transform;
				i.PickUpLocation = Obj(n + "Drop", o, new Vector3(0, 1, 1)).transform;
			});
			return o;
		}
		GameObject Walkin(string n, Vector3 pos, Vector3 size)
		{
			GameObject o = Shape(n, l.World, pos, size, true, null, 2);
			o.collider.isTrigger = true;
			return o;
		}
		Interactive("Statue", new Vector3(-2, 0.75f, -7), l.Pickup("Coin"), l.Pickup("Akodomite"), l.Pickup("HealOrb"));
		Interactive("KeyChest", new Vector3(-8, 0.75f, -2), l.Pickup("Key"), l.Pickup("Key"), l.Pickup("Key"));

		GameObject bush = Walkin("Bush", new Vector3(4, 0.5f, -4), new Vector3(1.5f, 1, 1.5f));
		Anim(bush, Clip("BushShake"));
		Add<TriggerAnim>(bush, t => { t.anim = bush.animation.clip; t.particleFX = Fx("LeafFX"); t.PickUp = l.Pickup("Coin"); });

		// The door bars the way to the teleporter; the teleporter leads to the far side, near the exit.
		GameObject door = Shape("Door", l.World, new Vector3(-6, 0.75f, 5), new Vector3(6, 1.5f, 0.5f), true, "Door");
		Anim(door, Clip("DoorOpen"));
		door.AddComponent<Door>();
		Add<Teleporter>(Walkin("Teleporter", new Vector3(-6, 0.5f, 9), new Vector3(2, 1, 2)), t => t.Destination = Obj("TeleportTarget", l.World, new Vector3(4, 0, 9)).transform);
		Walkin("Exit", new Vector3(6, 1, 13), new Vector3(2, 2, 2)).AddComponent<LevelExit>();
	}
}
