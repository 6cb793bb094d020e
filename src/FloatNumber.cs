/*
 * Animates one floating number built from three digit images. Shoot plays fixed miss and guard
 * animations for types -1 and -2. Other types choose a sprite set and digits in SetImage, then
 * launch the object: types 3 to 5 fly as dynamic bodies and the rest rise kinematically at 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatNumber : MonoBehaviour
{
    [SerializeField] Image[] nums;

    [SerializeField] Sprite[] style0;
    [SerializeField] Sprite[] style1;
    [SerializeField] Sprite[] style2;
    [SerializeField] Sprite[] style3;
    [SerializeField] Sprite[] style4;
    [SerializeField] Sprite[] style5;

    [SerializeField] Animator anim;
    [SerializeField] Rigidbody2D body2d;

    public void Shoot(int type, int num)
    {
        if (type == -1)
        {
            anim.Play("miss");
            body2d.bodyType = RigidbodyType2D.Kinematic;
            body2d.velocity = new Vector2(0f, 5f);
            return;
        }else if(type == -2)
        {
            anim.Play("guard");
            body2d.bodyType = RigidbodyType2D.Kinematic;
            body2d.velocity = new Vector2(0f, 5f);
            return;
        }

        SetImage(type, num);

        if (type == 3)
        {
            body2d.bodyType = RigidbodyType2D.Dynamic;
            // Random.Range with ints gives an x speed from -2 to 1.
            body2d.velocity = new Vector2(Random.Range(-2, 2), 15f);
        }else if (type == 4)
        {
            body2d.bodyType = RigidbodyType2D.Dynamic;
            body2d.velocity = new Vector2(1f, 10f);
        }
        else if (type == 5)
        {
            body2d.bodyType = RigidbodyType2D.Dynamic;
            body2d.velocity = new Vector2(1f, 10f);
        }
        else
        {
            body2d.bodyType = RigidbodyType2D.Kinematic;
            body2d.velocity = new Vector2(0f, 5f);
        }
    }

    public void SetImage(int type, int num)
    {
        // A negative num leaves the images and animation unchanged, though Shoot still launches
        // the body.
        if (num < 0) return;

        // Digits are read from the right: 347 gives ones 7, tens 4 and hundreds 3. A value above
        // 999 shows only its last three digits.
        int ones = num % 10;
        int tens = num % 100 / 10;
        int hundreds = num / 100 % 10;

        nums[0].sprite = GetSprite(type, ones);
        nums[1].sprite = GetSprite(type, tens);
        nums[2].sprite = GetSprite(type, hundreds);

        // The animation chooses how many digits show: 5 plays ge, 42 plays shi and 347 plays bai.
        if (num < 10)
        {
            anim.Play("ge");
        }
        else if (num >= 10 && num < 100)
        {
            anim.Play("shi");
        }
        else if (num >= 100)
        {
            anim.Play("bai");
        }
    }

    Sprite GetSprite(int style, int num)
    {
        // Any style other than 1 to 5, including 0, uses style0. num is a single digit from 0 to
        // 9, so each array needs ten sprites.
        if (style == 1)
        {
            return style1[num];
        }else if (style == 2)
        {
            return style2[num];
        }else if (style == 3)
        {
            return style3[num];
        }
        else if (style == 4)
        {
            return style4[num];
        }
        else if (style == 5)
        {
            return style5[num];
        }
        else
        {
            return style0[num];
        }
    }
}
