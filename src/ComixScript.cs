/*
 * Plays a sequence of comic panels once, remembered through PlayerPrefs. On start it stops the
 * music and freezes time, and each left click shows the next panel with a localized caption. After
 * the last panel it saves the flag, resumes time and music, and destroys itself; if the flag was
 * already saved, that ending runs at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour
{
    public GameObject back;
    public Image comixImage;
    public Text comixText;
    public Sprite[] comixSprites;
    public string[] comixTexts;

    private int currentComixID;
    private AudioSource aS;
    private bool comixShown;

    void Start()
    {
        aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
        aS.Stop();
        Time.timeScale = 0;

        LoadComix();
        if (comixShown == true)
        {
            EndComix();
        }

        // Starting at -1 lets the first NextComix call increment to index 0.
        currentComixID = -1;
        NextComix();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            NextComix();
        }
    }

    private void SaveComix()
    {
        int p = comixShown == true ? 1 : 0;
        PlayerPrefs.SetInt("ComisShown", p);
    }

    private void LoadComix()
    {
        comixShown = PlayerPrefs.GetInt("ComisShown", 0) == 1 ? true : false;
    }

    private void NextComix()
    {
        currentComixID++;

        // comixTexts is read with the same index, so it needs at least as many entries as
        // comixSprites.
        if (currentComixID >= comixSprites.Length)
        {
            EndComix();
            return;
        }

        comixImage.sprite = comixSprites[currentComixID];
        comixText.text = XLocalization.Get(comixTexts[currentComixID]);
    }

    private void EndComix()
    {
        comixShown = true;
        SaveComix();

        Time.timeScale = 1;
        aS.Play();
        Destroy(gameObject);
    }

    public void ShowComix()
    {
        back.SetActive(true);
    }
}
