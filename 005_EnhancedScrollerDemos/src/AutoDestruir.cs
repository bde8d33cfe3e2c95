using UnityEngine;

//Este script simplemente destruye el objeto en que es usado pasado los segundos de 
// la variable vida. Da igual que tipo de objeto sea
public class AutoDestruir : MonoBehaviour
{
    public float Vida = 10;
    private void Update() {
      // Vida is in seconds. Because the check is strictly below zero, a Vida of 0 still destroys
      // the object on the first Update.
      Vida -= Time.deltaTime;
      if (Vida < 0) {
        DestroyImmediate(gameObject);
        }
    }
  }
