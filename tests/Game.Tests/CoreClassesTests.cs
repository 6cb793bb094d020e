/*
 * Tests the bullet pool, the gunner that fires from it, unit death and the dialogue box, each in a
 * fresh scene built from bare GameObjects. BulletPool makes an inactive bullet prefab and a pool
 * object whose private fields are filled while it is inactive. Only then is the pool switched on,
 * so its start-up already sees the prefab and the start amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreClassesTests
{
    static SimpleObjectPooler BulletPool(int startAmount)
    {
        var bullet = new GameObject("bullet");
        bullet.SetActive(false);
        bullet.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        bullet.AddComponent<BulletVelocity>().Speed = 10;
        Engine.MakePrefab(bullet);

        var go = new GameObject("pool");
        go.SetActive(false);
        var pool = go.AddComponent<SimpleObjectPooler>();
        Play.Set(pool, "prefab", bullet);
        Play.Set(pool, "startAmount", startAmount);
        go.SetActive(true);
        return pool;
    }

    [Fact]
    public void GunnerVelocityFiresAPooledBulletAtTheMirroredAngle()
    {
        Play.Fresh();
        var gunner = new GameObject("gunner").AddComponent<GunnerVelocity>();
        gunner.objectPooler = BulletPool(2);
        gunner.shootPoint = new GameObject("shootPoint").transform;
        gunner.shootPoint.position = new Vector3(3, 1, 0);
        gunner.shootAngle = 30;

        // With speed 10 and angle 30, the expected velocity is (-10·cos30, 10·sin30) = (-8.66, 5),
        // with x mirrored to the left. After 0.5 s the bullet has moved 4.33 left of the shoot
        // point at x 3.
        gunner.Fire(false);
        Play.Wait(0.5f);

        var bullet = Object.FindObjectOfType<BulletVelocity>();
        Vector2 v = bullet.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-8.66f, v.x, 2);
        Assert.Equal(5f, v.y, 2);
        Assert.Equal(3f - 4.33f, bullet.transform.position.x, 1);
    }

    [Fact]
    public void PoolGrowsPastItsStartSizeInsteadOfRunningDry()
    {
        Play.Fresh();
        var pool = BulletPool(2);
        // Three activations against a start size of 2 force the pool to create a third bullet. The
        // next call must then hand back an inactive object rather than one already in use.
        for (int i = 0; i < 3; i++)
        {
            pool.GetPooledGameObject().SetActive(true);
        }
        Assert.Equal(3, Object.FindObjectsOfType<BulletVelocity>().Length);
        Assert.False(pool.GetPooledGameObject().activeSelf);
    }

    [Fact]
    public void UnitWithoutASpriteDies()
    {
        Play.Fresh();
        Unit unit = Play.Add<Unit>();
        unit.MaximumHP = 10;
        Play.Wait(0.02f);
        // 20 damage against 10 HP leaves CurrentHP at 0, not below it.
        unit.GetDamage(Vector2.zero, 20, false, 0, -1, true);
        Assert.Equal(0, unit.CurrentHP);
    }

    [Fact]
    public void DialogueLineShowsOnlyWhileTheOptionIsOnAndClearsLater()
    {
        Play.Fresh();
        Play.Add<ReadAllText>();
        var box = new GameObject("DialogueBox");
        // The box stays inactive until its text field is set, so its start-up runs with the Text
        // already in place.
        box.SetActive(false);
        var dialogue = box.AddComponent<DialogueBox>();
        var text = new GameObject("text").AddComponent<Text>();
        Play.Set(dialogue, "text", text);
        box.SetActive(true);

        DialogueBox.Instance.StartDialogue(AI.SceneManager.Dialogue.Boss_PS_PetShop);
        Assert.NotEqual("", text.text);
        Play.Wait(4f);
        Assert.Equal("", text.text);

        OptionsSL.SaveCurrentOptions(5, 5, true, true, true, false, 0, 0);
        DialogueBox.Instance.StartDialogue(0);
        Assert.Equal("", text.text);
    }
}
