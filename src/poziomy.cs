using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using globalData;

public class poziomy : MonoBehaviour {

    //Kiedy gracz przejdzie dany poziom i zbierze odpowiednią liczbę punktów, która jest wystarczająca do przejścia do następnego Lvl.
    //Zostanie załadowana scena odpowiadająca za następny poziom lub koniec gry.

    public Text txt;
    public instalujDane gameCtrl;
    public Animator efektKoniecGry;
    public Animator lvlCompleted;
    public GameObject uiGry;
    int aktualnaScena;

    void Start ()
    {
        // Points are reset every time the scene loads, because they are kept in a static field.
        dane.liczbaPunktow = 0;
        dane.funkcjaPoziomow = this;
        txt.text = "- POINTS: " + dane.liczbaPunktow+"/"+gameCtrl.liczbaPkt+" -";
    }

    /// <summary>
    /// Metoda ma za zadanie dodać punkt. Dzięki niemu będzie sprawdzane czy gracz nie zdobył potrzebnej liczby pkt do przejścia na innego Lvla.
    /// Gdy zostanie spełniony warunek będzie przyznany punkty graczowi dodatkowe oraz odpowiednie animacje wygranej.
    /// </summary>
    public void dodajPunkt()
    {
        dane.liczbaPunktow++;

        // The label stops at one below the goal; on reaching it the game UI is hidden and the next
        // scene loads 2 seconds later.
        if (dane.liczbaPunktow < gameCtrl.liczbaPkt)
        {
            txt.text = "- POINTS: " + dane.liczbaPunktow + "/" + gameCtrl.liczbaPkt + " -";
        }
        else
        {
            uiGry.SetActive(false);

            efektKoniecGry.Play("sciemniaObraz");
            lvlCompleted.Play("anim_lvlCompleted");

            Invoke("loadScene", 2f);
        }
    }

    void loadScene()
    {
        //Sprawdzenie czy obecna scena posiada taką samą wartość, jak liczbaScen w oknie "Build Settings".
        aktualnaScena = SceneManager.GetActiveScene().buildIndex;
        
        // Moves to the next build index; after the last scene it shows "GAME DONE." and goes back
        // to scene 0.
        if (aktualnaScena + 1 < SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(aktualnaScena + 1);
        }
        else
        {
            lvlCompleted.transform.GetComponent<Text>().text = "GAME DONE.";
            Invoke("restart", 1.5f);
        }
    }

    void restart()
    {
        SceneManager.LoadScene(0);
    }
}
