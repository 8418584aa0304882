using System.Collections.Generic;
using UnityEngine;
using globalData;

/// <summary>
/// Handles a thrown weapon: it explodes on contact or after czasDoZniszczenia seconds, then is
/// destroyed after the same delay again.
/// </summary>
public class obiektRzucany : MonoBehaviour {

    //Odpowiada za zniszczenie obiektu rzucanego, czyli jakiejś broni.

    public GameObject efekt;
    public MeshRenderer mr;
    public SphereCollider sc;
    public AudioSource aSource;
    public Rigidbody rb;
    bool wybuch;
    public bool rzucanyPrzezWroga;
    public Collider collPrzeciwnika;
    public bool przezMaszyne;

    public float czasDoZniszczenia = 3f;

    List<GameObject> przeciwnicyKtorzyDostali = new List<GameObject>();

    private void Start()
    {
        Invoke("wybuchnij", czasDoZniszczenia);
    }

    private void OnCollisionEnter(Collision coll)
    {
        if(rzucanyPrzezWroga)
        {
            // Stops an enemy's projectile from hitting the enemy that threw it again.
            Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), collPrzeciwnika,true);
        }

        if (!wybuch)
        {
            // Grenade and C4 clones wait 2 more seconds after contact; the name check depends on
            // Unity's "(Clone)" suffix.
            if(transform.name == "granat(Clone)" || transform.name == "c4(Clone)")
            {
                Invoke("wybuchnij", 2f);
            }
            else
            {
                wybuchnij();
            }
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        //Dany obiekt jest rzucany przez gracza.
        if (!rzucanyPrzezWroga)
        {
            //Jeżeli obiekt trafi w przeciwnika, to przeciwnik dostaje obrażenia, a obiekt traci silnik fizyki.
            if (coll.tag == "przeciwnik" && !coll.isTrigger && !przeciwnicyKtorzyDostali.Contains(coll.gameObject))
            {
                //Odbiera przeciwnikowi życie.
                coll.gameObject.GetComponent<przeciwnikCtrl>().dostalZBroniRzucanej();
                przeciwnicyKtorzyDostali.Add(coll.gameObject);

                //Wyłączony silnik fizyki.
                Destroy(rb);
            }
        }
        //Dany obiekt jest rzucany przez wroga.
        else if(!przeciwnicyKtorzyDostali.Contains(coll.gameObject))
        {
            //Wróg trafia w coś.
            if (coll.tag == "Player" ||coll.tag.Contains("c_"))
            {
                przeciwnicyKtorzyDostali.Add(coll.gameObject);
                //Gdy rzuca maszyna.
                if(przezMaszyne)
                {
                    if (coll.tag == "Player")
                    {
                        //Odbiera życie graczowi.
                        dane.hpGracza(-20);
                    }
                    else
                    {
                        //Gdy przedmiot rzucony przez maszynę trafi w kostkę.

                        Instantiate(Resources.Load("szescianyDoZebrania/" + coll.tag), coll.transform.position,Quaternion.identity);

                        //Gdy obiekt, który był rzucony przez inną maszynę trafił w drzwi, lodówkę, lub okno. Obiekt nadrzędny tego wszystkiego, to musi zostać usunięty.
                        if (coll.tag.Contains("x2") || coll.tag == "c_drzwi1_obrot" || coll.tag == "c_lodowka_obrot" ||
                            coll.tag.Contains("x4") || coll.tag.Contains("x3") || coll.tag== "c_okno_wysokie_obrot")
                        {
                            Destroy(coll.transform.parent.gameObject);
                        }
                        else
                        {
                            Destroy(coll.gameObject);
                        }
                    }
                }

                //Gdy rzuca człowiek.
                else
                {
                    //Odbiera życie graczowi.
                    int i = Random.Range(3, 10);
                    dane.hpGracza(-i);
                }
            }
        }
    }

    void wybuchnij()
    {
        // The flag makes the explosion run once, even though both Start and a collision can call
        // this method.
        if(!wybuch)
        {
            //Włączenie collidera wybuchu.
            sc.enabled = true;

            //Wyłączenie meshRenderer obiektu rzucanego.
            mr.enabled = false;

            if(efekt != null)
            {
                //Włączenie efektu wizualnego wybuchu.
                efekt.SetActive(true);
                aSource.Play();
            }

            wybuch = !wybuch;

            Invoke("zniszcz", czasDoZniszczenia);
        }
    }

    void zniszcz()
    {
        Destroy(gameObject);
    }
}
