// The level's combat part: a spawn trigger left of the start with its spawn points (a melee Goblin that carries the
// key, a ranged Faerie), the enemy prefabs with their clips (the attack clip's event lands the hit or fires the
// projectile), and the projectile that pets and enemies fire. Zira is the ranged hero: her melee clip fires through
// the projectile instead of the Attack event.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void LevelCombat(LevelParts l)
	{
		l.Player.tag = "Player";
		Transform Fx(string n) => Prefab(Shape(n, null, Vector3.zero, Vector3.one * 0.5f)).transform;
		GameObject shot = Shape("Projectile", null, Vector3.zero, Vector3.one * 0.3f);
		Add<Projectile>(shot, p => { p.Speed = 12; p.layerMask = 1 | 1 << 2; });
		Transform projectile = Prefab(shot).transform;
		l.Pet.ProjectileAttack = projectile;
		if (PlayerPrefs.GetInt("Character") == 5)
		{
			l.Pet.CombatMode = CombatModeEnum.Ranged;
			l.Pet.attackDistance = new[] { 6f, 7f };
			foreach (AnimationClip c in l.Pet.MeleeAnimation) c.events.RemoveAll(e => e.functionName == "Attack");
		}

		Transform Enemy(string type, float range, params AnimationEvent[] attack)
		{
			GameObject e = Obj(type, null, default, typeof(CharacterController), typeof(AudioSource));
			e.tag = "Enemy";
			GameObject mesh = Shape(type + "Mesh", e, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f));
			GameObject weapon = Shape(type + "Weapon", mesh, new Vector3(0.6f, 0, 0.5f), new Vector3(0.2f, 1, 0.2f));
			TrailRenderer trail = Obj(type + "Trail", weapon).AddComponent<TrailRenderer>();
			Animation a = Anim(mesh, Clip(type + "Idle", 1, WrapMode.Loop), Clip(type + "Walk", 1, WrapMode.Loop), Clip(type + "Attack", 1, WrapMode.Once, attack), Clip(type + "Hit", 0.3f));
			Add<AnimationEvents>(mesh, v => { v.Weapons = new[] { weapon }; v.TrailFX = new[] { trail }; v.TargetFX = new[] { weapon.transform }; v.hitFX = Fx("HitFX"); v.Hit = v.Miss = v.Projectile = new AudioClip(); });
			Add<SelectionUtilities>(mesh, s => { s.Enemy = true; s.Parent = e; s.BaseMaterial = s.FlashOutMaterial = s.DamageMaterial = new Material(); s.SelectionMaterial = Heroes.Select(h => new Material()).ToArray(); });
			Add<EnemyController>(e, c =>
			{
				c.EnemyType = c.EnemyName = type;
				c.onGroundSpeed = 2; c.AttackRange = range;
				c.MeshObject = mesh; c.RendererObj = mesh.renderer; c.SkinTexture = Texs(10);
				c.IdleAnimations = new[] { a.clips[0] }; c.WalkAnimation = a.clips[1]; c.AttackAnimation = a.clips[2]; c.HitAnimation = a.clips[3];
				c.HitPointText = l.Pet.TextDamage; c.TextHelper = Obj("TextHelper", e, new Vector3(0, 3, 0)).transform;
				c.Projectile = projectile; c.ProjectileEmit = Obj("ProjectileEmit", e, new Vector3(0, 1, 0.8f)).transform;
				c.Explosion = l.Explosion[0]; c.SpawnParticle = Fx("SpawnFX"); c.PickUp = l.PickupPrefabs;
			});
			return Prefab(e).transform;
		}
		Transform goblin = Enemy("Goblin", 2.5f, new AnimationEvent(0, "ShowWeapons"), new AnimationEvent(0.1f, "TrailOn", 0),
			new AnimationEvent(0.4f, "Attack"), new AnimationEvent(0.45f, "HitFX", 0));
		Transform faerie = Enemy("Faerie", 8, new AnimationEvent(0.4f, "ProjectileAttack"));

		// The trigger is on layer 2, so taps pass through it to the ground.
		GameObject trigger = Obj("SpawnTrigger", l.World, new Vector3(-5, 0, -4));
		trigger.layer = 2;
		Add<BoxCollider>(trigger, b => { b.isTrigger = true; b.size = new Vector3(2, 2, 2); b.center = new Vector3(0, 1, 0); });
		trigger.AddComponent<SpawnTrigger>();
		Add<SpawnPoint>(Obj("SpawnPoint_Goblin", trigger, new Vector3(-2, 0, 4)), s => { s.Enemy = goblin; s.Level = 2; s.HasKey = true; });
		Add<SpawnPoint>(Obj("SpawnPoint_Faerie", trigger, new Vector3(2, 0, 7)), s => { s.Enemy = faerie; s.Level = 1; });
	}
}
