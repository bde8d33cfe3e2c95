/*
 * Declares a form controller that adds nothing to PropiedadesFormularioController.
 */
using UnityEngine;

internal class PackSonidosPTW_PropiedadesFormularioObjeto3D_Controller : PropiedadesFormularioController
{

}
