/*
 * Binds a RecordSetControlPTW to a string list: record-set events insert, remove and select
 * entries, the input field shows and edits the current one, and Tapar is shown when the set
 * becomes empty.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PruebaRecordSet : MonoBehaviour
{
  public RecordSetControlPTW RecordSet;
  public List<string> Lista = new List<string>();
  public InputField Texto;
  public GameObject Tapar;

    private void Awake() {
      RecordSet.Init(0, Lista.Count,true,true);
    }

    public void RecordSet_Add(int index) {
      Lista.Insert(index, "nuevo");
      Tapar.SetActive(false);
    }
    public void RecordSet_Del(int index) {
     Lista.RemoveAt(index);
    }
    public void RecordSet_MoveNext(int index) {
    }
    public void Text_Endedit() {
      // Writes into the record set's current index, which must be within Lista.
      Lista[RecordSet.IndexActual] = Texto.text;
    }

    public void Recordset_OnEmpty() {
      Tapar.SetActive(true);
    }
    public void RecordSet_MovePrevius(int index) {
    }



    public void RecordSet_OnIndexChange(int index) {
      Texto.text = Lista[index];
    }

}
