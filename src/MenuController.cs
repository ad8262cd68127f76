/*
 * Runs the upgrade menu. On wake it restores the score and three upgrade levels with their costs
 * from PlayerPrefs, keeping the field defaults for any missing key. It then fills the labels and
 * tints the flyer material. Each upgrade method spends score, raises its stat, doubles its cost,
 * refreshes the labels and persists every value through Save. gameReset wipes all PlayerPrefs and
 * reloads the scene, so the next Awake finds no saved score and hides the reset button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Text scoreText;
    /// <summary>
    /// Unrounded score. The label shows it rounded up with CeilToInt, so 999.2 shows as 1000 while
    /// an upgrade costing 1000 stays out of reach.
    /// </summary>
    private float score;


    public Text speedText;
    public Text speedCostText;
    private float speedMax = 80;
    private int speedCost = 1000;

    public Text healthText;
    public Text healthCostText;
    private int healthMax = 100;
    private int healthCost = 1000;

    public Text scoreMultText;
    public Text scoreCostText;
    private float scorePerSecMult = 1;
    private int scoreCost = 5000;

    public GameObject resetButton;

    public Material flyerMaterial;
    public Color flyerColor;


    void Awake()
    {
        if (PlayerPrefs.HasKey("Score"))
        {
            score = PlayerPrefs.GetFloat("Score");
        }
        else
        {
            // With no saved score there is nothing to reset, so the button is hidden.
            resetButton.SetActive(false);
        }

        if (PlayerPrefs.HasKey("speedMax"))
        {
            speedMax = PlayerPrefs.GetFloat("speedMax");
        }
        if (PlayerPrefs.HasKey("speedCost"))
        {
            speedCost = PlayerPrefs.GetInt("speedCost");
        }

        if (PlayerPrefs.HasKey("healthMax"))
        {
            healthMax = PlayerPrefs.GetInt("healthMax");
        }
        if (PlayerPrefs.HasKey("healthCost"))
        {
            healthCost = PlayerPrefs.GetInt("healthCost");
        }

        if (PlayerPrefs.HasKey("scorePerSecMult"))
        {
            scorePerSecMult = PlayerPrefs.GetFloat("scorePerSecMult");
        }
        if (PlayerPrefs.HasKey("scoreCost"))
        {
            scoreCost = PlayerPrefs.GetInt("scoreCost");
        }

        // The labels are filled here because upgradeUpdate is otherwise only called after a
        // successful purchase.
        upgradeUpdate();

        flyerMaterial.color = flyerColor;
    }

    public void gameStart()
    {

        Application.LoadLevel("Level1");

    }

    public void gameReset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        // Reloading the current scene reruns Awake against the now empty PlayerPrefs, which
        // restores the field defaults.
        Application.LoadLevel(Application.loadedLevel) ;


    }

    void Save()
    {
        PlayerPrefs.SetFloat("Score", score);

        PlayerPrefs.SetFloat("speedMax", speedMax);
        PlayerPrefs.SetInt("speedCost", speedCost);

        PlayerPrefs.SetInt("healthMax", healthMax);
        PlayerPrefs.SetInt("healthCost", healthCost);

        PlayerPrefs.SetFloat("scorePerSecMult", scorePerSecMult);
        PlayerPrefs.SetInt("scoreCost", scoreCost);

        PlayerPrefs.Save();
    }

    void upgradeUpdate()
    {
        scoreText.text = "Score: " + Mathf.CeilToInt(score).ToString();

        speedText.text = "Max speed: " + Mathf.CeilToInt(speedMax).ToString();
        speedCostText.text = "Upgrade cost: " + speedCost.ToString();

        healthText.text = "Max health: " + healthMax.ToString();
        healthCostText.text = "Upgrade cost: " + healthCost.ToString();

        scoreMultText.text = "Score mult: x" + scorePerSecMult.ToString();
        scoreCostText.text = "Upgrade cost: " + scoreCost.ToString();
    }

    public void upgradeSpeed()
    {
        // The test is strictly greater. With the default cost, a score of exactly 1000 cannot buy.
        // A score of 1500 leaves 500, raises speed from 80 to 100 and makes the next upgrade cost
        // 2000.
        if (score > speedCost)
        {
            score -= speedCost;
            speedMax += 20;
            speedCost *= 2;

            upgradeUpdate();
            Save();

        }
    }

    public void upgradeHealth()
    {
        if (score > healthCost)
        {
            // Same rule as speed: each purchase adds 40 health and doubles the cost, so the costs
            // run 1000, 2000, 4000.
            score -= healthCost;
            healthMax += 40;
            healthCost *= 2;

            upgradeUpdate();
            Save();

        }
    }

    public void upgradeScore()
    {
        if (score > scoreCost)
        {
            score -= scoreCost;
            // Each purchase adds 0.2, so the multiplier goes from 1 to 1.2 and then 1.4, while the
            // cost goes from 5000 to 10000.
            scorePerSecMult += 0.2f;
            scoreCost *= 2;

            upgradeUpdate();
            Save();

        }
    }


    // Update is called once per frame
    void Update()
    {


    }
}
