/*
 * Provides a test panel that creates one UI item per protocol test client and drives those clients
 * each frame. Init stores the port and IP and adds an item for an existing client. AddCliente and
 * its button handler add items that each create their own client on that port and IP. Update and
 * LateUpdate then call the clients' update steps.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;

public class PanelClientesPruebaProtocolo : MonoBehaviour
{
    NetworkControllerPTW NetworkControllerPTW;
  public  List<PanelClietePruebasItemController> Clientes = new List<PanelClietePruebasItemController>();
    public PanelClietePruebasItemController ClienteItem;
    int Puerto;
    string IP;
    public void Init(NetworkControllerPTW NetworkControllerPTW, int Puerto, string IP,NetCoreClientPTW Cliente)
    {
        this.NetworkControllerPTW = NetworkControllerPTW;
        this.IP = IP;
        this.Puerto = Puerto;
        // The item template is cloned under its own parent, and the controller is taken from the
        // clone or its children.
        PanelClietePruebasItemController _Cliente = Instantiate(ClienteItem, ClienteItem.transform.parent).GetComponentInChildren<PanelClietePruebasItemController>();
        _Cliente.Init(Cliente);
        Clientes.Add(_Cliente);
    }
    public void AddCliente(long idusuario, string NombreUsuario)
    {
        PanelClietePruebasItemController _Cliente = Instantiate(ClienteItem, ClienteItem.transform.parent).GetComponentInChildren<PanelClietePruebasItemController>();
        _Cliente.Init(idusuario, Puerto, IP, NombreUsuario);
        Clientes.Add(_Cliente);
    }

    public void AddCliente_Click()
    {
        // New IDs start at 100000 and grow with the list size; with two items the next is 100002,
        // named "User 100002".
        long newidusuario = Clientes.Count + 100000;
        string NombreUsuario = "User " + newidusuario.ToString();
        AddCliente(newidusuario, NombreUsuario);
    }

    private void Update()
    {
        // The loop starts at index 1, so the item added in Init (index 0, when Init ran first) is
        // not driven here; only clients added through AddCliente get PreUpdatePTW then UpdatePTW
        // each frame.
        for(int i = Clientes.Count, c = 1; c < i; c++)
        {
            Clientes[c].Cliente.PreUpdatePTW();
            Clientes[c].Cliente.UpdatePTW();
        }
    }
    private void LateUpdate()
    {
        for (int i = Clientes.Count, c = 1; c < i; c++)
        {
            Clientes[c].Cliente.LateUpdatePTW();
        }
    }



}
