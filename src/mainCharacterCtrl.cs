using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;
using globalData;

/// <summary>
/// With jetpackBool false it walks with its own gravity; with jetpackBool true it flies along the
/// camera direction with no gravity.
/// </summary>
public class mainCharacterCtrl : MonoBehaviour {

    //Odpowiada za ruchy gracza.
    //Camera używająca tego skryptu nie będzie mogła obrócić ciała o oś Y.

    private CharacterController _rBody;
    public float _speedMovement;
    private GameObject mainCamera;
    public float rotateSpeed;
    private RaycastHit hit;
    public GameObject skok;
    private bool jetpackBool;
    public GameObject cameraDie;
    public GameObject UIGry;

    void OnEnable ()
    {
        _rBody = GetComponent<CharacterController>();
	}

    private void FixedUpdate()
    {
        var movement = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0);

        //Zamiana poruszania się.
        //Zamiast pchania ciała przez CharacterController "rBody.AddRelativeForce"
        //Używana metoda "Move", która nie posiada grawitacji.

        if (movement.sqrMagnitude > 0.001f && !jetpackBool)
        {
            //Warunek dotyczy kiedy gracz biegnie.
			if(!dane.animatorGlownejPostaci.GetBool("biegnie"))
			{
				dane.animatorGlownejPostaci.SetBool("biegnie",true);
			}

            // SimpleMove adds gravity itself; the extra downward Move below doubles the fall while
            // walking, except during a jump.
            _rBody.SimpleMove(transform.TransformDirection(movement.x, 0, movement.y) * _speedMovement);

            // koniecSkoku is true while lecDoGory is running, so downward pulls are skipped and do
            // not cancel the rise.
            if(!koniecSkoku)
            {
                _rBody.Move(Vector3.down * 9.81f * Time.deltaTime);
            }
        }
        else if (movement.sqrMagnitude > 0.001f && jetpackBool)
        {
            //Warunek dotyczy gdy gracz używa "Jetpacka".

            if (!dane.animatorGlownejPostaci.GetBool("biegnie"))
            {
                dane.animatorGlownejPostaci.SetBool("biegnie", true);
            }

            // Flight speed is a fixed 0.25 units per physics step, independent of _speedMovement
            // and of deltaTime.
            _rBody.Move(Camera.main.transform.TransformDirection(movement.x, 0, movement.y) * .25f);
        }
        else
        {
            //Warunek dotyczy gracza, który stoi w miejscu.
            if (!jetpackBool)
            {
                if (dane.animatorGlownejPostaci.GetBool("biegnie"))
                {
                    dane.animatorGlownejPostaci.SetBool("biegnie", false);
                }
                if (!koniecSkoku)
                {
                    _rBody.Move(Vector3.down * 9.81f * Time.deltaTime);
                }
            }
        }

        //Gdy gracz znajdzie się poniżej pewnej wartości, która jest ustawiona w componencie "instalujDane"
        //w którym musi się znaleźć skrypt globalnych danych, to dla gracza zostaje odebrane całe życie jaki posiada w danej chwili.
        if(transform.position.y <= dane.ponizejPowierzchni)
        {
            dane.hpGracza(-dane.hpWartosc);
            return;
        }
    }

    /// <summary>
    /// Koplutyna odpowiada za wzbicie gracza w górę na mała wartość.
    /// Za każdym kolejnym wykonaniem tej metody zwiększa wartość skoku. Maksymalna wartość skoku jest ustawiona na "0.3f".
    /// </summary>
    /// <returns></returns>

    float yPos;
    float wartoscPodskoku;
    bool koniecSkoku;

    /// <summary>
    /// The position is raised by the same step, deltaTime/2, that yPos grows by, until yPos
    /// passes wartoscPodskoku, so with 0.3 the rise is about 0.3 at any frame rate.
    /// </summary>
    IEnumerator lecDoGory()
    {
        koniecSkoku = true;

        while (yPos <= wartoscPodskoku)
        {
            yPos += Time.deltaTime / 2f;
            transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime / 2f, transform.position.z);
            yield return null;
        }

        koniecSkoku = false;
        // yPos must return to 0, or the next jump would start from the old value and finish at
        // once.
        yPos = 0;
    }

    /// <summary>
    /// Metoda odpowiada za podskok gracza w momencie jak przycisk został kliknięty.
    /// </summary>
    public void podskok()
    {
        // Jumps only from the ground, so holding the button cannot chain jumps in the air; a jump
        // still rising counts as in the air, as isGrounded may keep its value from the ground.
        if (_rBody.isGrounded && !koniecSkoku)
        {
            wartoscPodskoku = 0.3f;
            StartCoroutine("lecDoGory");
        }
        
    }

    /// <summary>
    /// Metoda odpowiada za latanie gracza gdy przycisk został kliknięty.
    /// </summary>
    public void jetpack()
    {
        wartoscPodskoku = .5f;

        // The first press lifts the player by 0.5 and hides the jump button under it; the second
        // press turns flying off and brings the jump button back.
        if (!jetpackBool)
        {
            //Ustawia wartość graczowi, który wyrywnuje wraz z wartością ustawioną tutaj.
            StartCoroutine("lecDoGory");

            //Przycisk do latania znajduje się na tym samym miejscu co przycisk podskoku.
            //Więc gdy używa jetpacka przycisk jest wyłączany.
            skok.SetActive(false);
        }
        else
        {
            skok.SetActive(true);
        }

        jetpackBool = !jetpackBool;
    }
}
