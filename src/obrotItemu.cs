using UnityEngine;

/// <summary>
/// Keeps the rotate and confirm panel over the item being placed, in screen coordinates.
/// </summary>
public class obrotItemu : MonoBehaviour {

    //Skrypt odpowiada za obracanie się przedmiotu, który znajduje się w jego rodzicu.
    //Przedmiot znajduje się na widoku gracza.

    private void Start()
    {
        // It registers itself before hiding, so other scripts can reach and reopen it; wylacz here
        // also runs aktualnij once if ldi is already set.
        globalData.dane.obrotItemu = this.gameObject;
        wylacz();
    }

    private void Update()
    {
        //Ustawienie pozycji przedmiotu gracza na jego pozycje głównych znajdujących się w tym obiekcie.
        transform.position = Camera.main.WorldToScreenPoint(globalData.dane.stworzonyItem.transform.position);
    }

    /// <summary>
    /// Metoda obracająca obiekt w lewo.
    /// Otrzymuję metodę gdy gracz naciśnie strzałkę w lewo.
    /// </summary>
    public void rotateLeft()
    {
        // Turns in 90-degree steps about its own position, so blocks stay aligned with the grid.
        globalData.dane.stworzonyItem.transform.RotateAround(globalData.dane.stworzonyItem.transform.position, Vector3.up, -90);
    }

    /// <summary>
    /// Metoda obracająca obiekt w prawo.
    /// Otrzymuję metodę gdy gracz naciśnie strzałkę w prawo.
    /// </summary>
    public void rotateRight()
    {
        globalData.dane.stworzonyItem.transform.RotateAround(globalData.dane.stworzonyItem.transform.position, Vector3.up, 90);
    }

    /// <summary>
    /// Gdy przedmiot jest umieszczony w tabeli gracza i ten naciśnie przycisk "submit", lub 
    /// gdy gracz nacisnie przycisk wyboru nowego przedmiotu to ten widok zostanie wyłączony.
    /// </summary>
    public void wylacz()
    {
        //Jeżeli przedmiot jest umieszczony w tabeli to wyświetla mu się na izometrycznej kostce mała wartość, która odpowie za to ile dostępnych obiektów posiada gracz.
        if (globalData.dane.ldi != null)
        {
            // Confirming placement uses up one item from the saved count.
            globalData.dane.ldi.aktualnij();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Metoda odpowiadająca za rezygnację umieszczenia przedmiotu w tabeli.
    /// Ten przycisk znajduje się tylko w widoku, który jest wyświetlony graczowi.
    /// Jest to zrobione, aby gracz miał łatwy dostęp do usunięcia obiektu.
    /// </summary>
    public void zrezygnuj()
    {
        // Cancelling destroys the item without lowering the count.
        Destroy(globalData.dane.stworzonyItem);
        gameObject.SetActive(false);
    }
}
