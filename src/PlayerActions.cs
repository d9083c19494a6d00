/*
 * Drives the player character. A and D move it at a speed scaled by remaining health, and the arm
 * follows the mouse within a clamp. Temporary boosts raise the speed for the time stacked so far,
 * and health changes can end the run. Update does nothing while upgrading or once dead.
 */
using UnityEngine;

public class PlayerActions : MonoBehaviour
{
    public float targetMoveSpeed;
    public float moveSpeed;
    public int moveDirection;
    [SerializeField] float armRotationClamp;
    public int maxHealth;
    public int health;
    public GameObject arm;

    bool isBoosting = false;
    float tempBoostTimer = 0;
    float tempSpeedBoostTime = 0;

    public bool isDead;
    [SerializeField] GameObject cell;

   void Start()
    {
        health = maxHealth;
        moveSpeed = targetMoveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(XPandUpgrades.isUpgrading || isDead)
        {
            return;
        }

        // Casting to float avoids integer division. At 5 of 10 health the player moves at half the
        // target speed.
        moveSpeed = targetMoveSpeed * ((float)health / maxHealth);

        if (Input.GetKey(KeyCode.A))
        {
            moveDirection = -1;
            transform.localScale = new Vector3(-1, 1, 1);
            MovePlayer();
        }
        else if (Input.GetKey(KeyCode.D))
        {
            moveDirection = 1;
            transform.localScale = new Vector3(1, 1, 1);
            MovePlayer();
        }
        else
        {
            moveDirection = 0;
        }

        RotateArm();

        if (isBoosting)
        {
            tempBoostTimer += Time.deltaTime;

            // The boost lasts for the total seconds of stacks added. Dividing by 1.3 undoes the
            // single multiplication made when the boost began.
            if (tempBoostTimer > tempSpeedBoostTime)
            {
                isBoosting = false;
                tempBoostTimer = 0;
                targetMoveSpeed /= 1.3f;
            }
        }
    }
    public void MovePlayer()
    {
        transform.position += Vector3.right * moveSpeed * moveDirection * Time.deltaTime;
    }

    public void RotateArm()
    {
        Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition); //.target converts the mouse coordinates into game world
        Vector2 direction = target - arm.transform.position;// calculatee vector2 to rotate towards 
        // Adding 90 maps SignedAngle's -180..180 range to -90..270, with pointing right at 90.
        // Straight left is 270 in the upper branch and -90 in the lower one, so the two
        // left-facing clamps meet there.
        float angle = Vector2.SignedAngle(Vector3.right, direction) + 90; //finds the angle to rotate the transform towards the target

        if (target.x >= transform.position.x) //player is facing right
        {
            angle = Mathf.Clamp(angle, 90 - armRotationClamp, 90 + armRotationClamp);
        }
        else if (angle >= 180) //player is facing left
        {
            angle = Mathf.Clamp(angle, 270 - armRotationClamp, 270);
        }
        else
        {
            angle = Mathf.Clamp(angle, -90, -90 + armRotationClamp);
        }

        arm.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    public void StartTempSpeedBoost()
    {
        // Only the first call multiplies, so repeated triggers during a boost do not compound the
        // speed.
        if (!isBoosting)
        {
            targetMoveSpeed *= 1.3f;
        }
        isBoosting = true;
    }

    public void AddTempSpeedBoostStack()
    {
        tempSpeedBoostTime += 1;
    }

    public void ModifyHealth(int amount)
    {
        health += amount;

        // Reaching zero or below marks the player dead and shows the cell object. Update then
        // stops all movement.
        if(health <= 0)
        {
            isDead = true;
            cell.SetActive(true);
        }
    }

    public void IncreaseHealth()
    {
        health += 1;
        maxHealth += 1;
    }
}
