using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button. It is locked until the previous scene index has a score, and shows up to three
/// chevrons for its own score.
/// </summary>
public class LevelSelector : MonoBehaviour, ITapActivatable
{
    [RangeAttribute(0f, 255f)] //controls alpha display for locked levels
    public float lockedAlpha = 120.0f;
    public GameObject chevronOne;
    public GameObject chevronTwo;
    public GameObject chevronThree;
    public int levelNumber = 1;
    public GameObject lockIcon;
    public Image mainIcon; //shows full-alpha image for middle circle
    public GameObject number;
    public bool forceUnlock;

    AudioSource source;
    Image outerHex; //used to change outer circle's alpha on hover
    Color outerHexColor = Color.white;

    //initially true - determines whether the player can start the level or not
    //restricts user from starting subsequent levels before reaching them in progression
    bool lockState = true;

    void Start()
    {
        SetLockState(); //lock levels if there are no scores for the one preceding it
        // Only grows, so it ends as the highest levelNumber among selectors that have started.
        if (GameManager.instance.FinalLevelIndex < levelNumber)
        {
            GameManager.instance.FinalLevelIndex = levelNumber;
        }

        source = GetComponent<AudioSource>();
        outerHex = GetComponent<Image>();
        outerHex.enabled = true;
        // The outer hex starts fully transparent and only shows while gazed at.
        outerHexColor.a = 0.0f;
        outerHex.color = outerHexColor;
    }

    private void SetLockState() //lock/unlock the level
    {
        // LevelScores is indexed by scene build index. [levelNumber - 1] is the previous level,
        // and it is read before the first-level check, so levelNumber must be at least 1.
        if (GameManager.instance.LevelScores[levelNumber - 1] > 0 ||
            levelNumber - 1 <= 0 ||
            forceUnlock ||
            GameManager.instance.UnlockAllLevels)
        {
            lockState = false;
            DisplayScores();
        }

        else
        {
            if (lockIcon == null)
            {
                lockIcon = transform.Find("Lock").gameObject;
            }

            lockIcon.SetActive(true);

            if (mainIcon == null)
            {
                mainIcon = transform.Find("InnerHex").GetComponent<Image>();
            }

            Color c = mainIcon.color;
            // lockedAlpha is on a 0-255 scale, but Color alpha is 0-1. 120 gives about 0.47.
            c.a = lockedAlpha / 255.0f;
            mainIcon.color = c;

            if (number == null)
            {
                number = mainIcon.transform.Find("Text 4").gameObject;
            }

            Color l = Color.white;
            l.a = lockedAlpha / 255.0f;
            number.GetComponent<Text>().color = l;
            lockIcon.GetComponent<Image>().color = l;
        }
    }

    private void DisplayScores()
    {
        if (chevronOne == null)
        {
            chevronOne = transform.Find("Chevron1").gameObject;
        }

        if (chevronTwo == null)
        {
            chevronTwo = transform.Find("Chevron2").gameObject;
        }

        if (chevronThree == null)
        {
            chevronThree = transform.Find("Chevron3").gameObject;
        }

        // This level's own score counts chevrons, and 0 shows none.
        if (GameManager.instance.LevelScores[levelNumber] == 0)
        {
            return;
        }

        if (GameManager.instance.LevelScores[levelNumber] >= 1)
        {
            chevronOne.SetActive(true);
        }

        if (GameManager.instance.LevelScores[levelNumber] >= 2)
        {
            chevronTwo.SetActive(true);
        }

        // Any score above 2 shows all three.
        if (GameManager.instance.LevelScores[levelNumber] > 2)
        {
            chevronThree.SetActive(true);
        }
    }

    /// <summary>
    /// Locked levels give no highlight or sound on hover.
    /// </summary>
    public void OnLookEnter()
    {
        if (!lockState)
        {
            outerHexColor.a = 1.0f;
            outerHex.color = outerHexColor;
            source.Play();
        }
    }

    public void OnLookLeave()
    {
        if (!lockState)
        {
            outerHexColor.a = 0.0f; //outer circle alpha displayed @ 0
            outerHex.color = outerHexColor;
        }
    }

    public void OnPlayerLookTap()
    {
        if (!lockState)
        {
            GameManager.instance.ConsecutiveLevelAttempts = 0; //if selecting level from progress screen, index does not count toward retry count
            LoadManager.instance.StartLoad(levelNumber);
        }
    }
}
