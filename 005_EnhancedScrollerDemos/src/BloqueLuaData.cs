/*
 * Data model for one visual Lua block, holding IDs, an error kind and a type-specific final block
 * (BloqueLuaData_Final) that carries the real content. The first time Tipo is set away from
 * NoDefinido, the matching final block is created; later changes to Tipo only store the value.
 * FromXML and ToXML read and write the node names IDB, IDCO, T, TE and BoLA, and leave the final
 * block's own content to that block. Renaming, object renaming and reference counting are all
 * passed on to the final block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BloqueLuaData
{

	public 		long			             IDBloqueLuaData          = -1;
	public 		long			             IDClaseBasixOverride     = -1; //Para comprobar que no hemos cambiado a que clase apuntamos.

	[SerializeField]
	public		BloqueLuaData_Final	         BloqueAsignacion;

	public 		TipoErroresBloqueAsignacion  TipoError;

	public 		BloqueLuaTipo                _Tipo                    =    BloqueLuaTipo.NoDefinido;

#region Tipo
	/// <summary>
	/// The final block is created only while _Tipo is still NoDefinido, so later type changes keep
	/// the existing BloqueAsignacion.
	/// </summary>
	public BloqueLuaTipo Tipo 
    {
        set {
			if (_Tipo == BloqueLuaTipo.NoDefinido)
			{
				CrearBloqueAsignacion(value);
			}
			_Tipo = value;
        }

        get { return _Tipo; }
    }
#endregion
/// <summary>
/// Checks only this block's own final block and returns it when its SenteciaID matches; otherwise
/// null.
/// </summary>
public     virtual BloqueLuaData_Final DameBloquefinalByIDSentencia(Int64 IDsentencia)
    {
        if (BloqueAsignacion != null)
        {
            if (BloqueAsignacion.SenteciaID == IDsentencia)
            {

                return BloqueAsignacion;

            }
        }
        return null;

    }
    /// <summary>
    /// Sets _Tipo directly, skipping the property. Types outside the six cases leave
    /// BloqueAsignacion as it was; only assignment and if blocks get a reference back to this
    /// object.
    /// </summary>
    public void                 CrearBloqueAsignacion(		BloqueLuaTipo		Tipo)
    {
        _Tipo = Tipo;
        switch(Tipo)
		{
			case        BloqueLuaTipo.Asignacion:
			BloqueAsignacion				=	new		BloqueLua_Asignacion_Data(this);
			break;

			case        BloqueLuaTipo.If:
			BloqueAsignacion				=	new		BloqueLua_IF_DataFinal(this);
			break;

			case        BloqueLuaTipo.For:
					BloqueAsignacion        =   new     BloqueLua_FOR_DataFinal			();
				break;

			case        BloqueLuaTipo.While:
					BloqueAsignacion        =   new     BloqueLua_While_DataFinal			();
				break;

			case        BloqueLuaTipo.Repeat:
					BloqueAsignacion        =   new     BloqueLua_Repeat_DataFinal			();
				break;

			case        BloqueLuaTipo.Sentencia:
					BloqueAsignacion        =   new     BloqueLua_Sentencia_DataFinal			();
			break;

		}
    }

    #region XML
    /// <summary>
    /// Fills this object and returns it. A missing IDB takes the value from
    /// helperPTW.DameKeyString(); setting Tipo through the property makes the final block for a new
    /// object before its BoLA node is parsed.
    /// </summary>
    public  BloqueLuaData	FromXML(	StringBuilder			xml1,	
											bool					CrearSentenciaID=false, 
											ClaseBasix              ClaseBasixPadre=null,
											BasixObject             BasixObjectActivo=null)
    {
        PTW_XML     XML = new PTW_XML(xml1);

        IDBloqueLuaData       = XML.Nodo						("IDB", "", helperPTW.DameKeyString(), true,false,false).ToLong         ();
		IDClaseBasixOverride  = XML.Nodo						("IDCO", "", "-1", true,false,false ).ToLong									 ();

        Tipo                  =(BloqueLuaTipo)XML.Nodo      ("T", "", "0", true,false,false ).ToINT();
        TipoError             =(TipoErroresBloqueAsignacion)XML.Nodo("TE", "", "0", true,false,false ).ToINT();

		switch(Tipo)
		{
			case BloqueLuaTipo.Asignacion:
				// An assignment gets a fresh final block, which is kept only if its FromXML
				// returns true.
				BloqueLua_Asignacion_Data    Asignacion =   new    BloqueLua_Asignacion_Data	   (this);	

				if (Asignacion.FromXML			(XML.NodotoStringBuilder("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo))
				{
					this.BloqueAsignacion   =		Asignacion;
				}
				break;

			case BloqueLuaTipo.If:
				BloqueAsignacion.FromXML			(XML.NodotoStringBuilder				("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo);
				break;

			case BloqueLuaTipo.For:
				BloqueAsignacion.FromXML			(XML.NodotoStringBuilder				("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo);
				break;

			case BloqueLuaTipo.While:
				BloqueAsignacion.FromXML			(XML.NodotoStringBuilder				("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo);
				break;

			case BloqueLuaTipo.Repeat:
				BloqueAsignacion.FromXML			(XML.NodotoStringBuilder				("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo);
				break;

			case BloqueLuaTipo.Sentencia:
				BloqueAsignacion.FromXML			(XML.NodotoStringBuilder				("BoLA", "", "0"),CrearSentenciaID,ClaseBasixPadre,BasixObjectActivo);
				break;

		}

		return this;
    }

    /// <summary>
    /// With no final block the result is empty, so the block leaves no trace in a list written by
    /// ListaToXML.
    /// </summary>
    public StringBuilder ToXML()
    {
		if (BloqueAsignacion == null)
		{
			return		new		StringBuilder("");
		}

        PTW_XML      XML = new PTW_XML();

        XML.CrearNodo("IDB", IDBloqueLuaData                            ,  true);
		XML.CrearNodo("IDCO", IDClaseBasixOverride						 ,  true);
        XML.CrearNodo("T", (int)_Tipo                                   ,  true);
        XML.CrearNodo("TE", (int)TipoError                   			,  true);

		if (BloqueAsignacion != null)
		{
			XML.XML.Append(BloqueAsignacion.ToXML());
		}
		else
		{
			XML.CrearNodo("BoLA", ""														,  true);
		}

		// The four header nodes and the final block's XML are wrapped in one BoLData node.
		return	XML.CrearNodoFinal  ("BoLData", XML.XML.ToString());
    }

	/// <summary>
	/// Joins each item's XML with no enclosing node; an empty list gives an empty builder. It does
	/// not use this object's own fields.
	/// </summary>
	public StringBuilder ListaToXML(List<BloqueLuaData>		BloqueIF)
	{
		PTW_XML      XML = new PTW_XML();

		for(int i=0;i<BloqueIF.Count;i++)
		{
	        XML.XML.Append(BloqueIF[i].ToXML());
		}
		return XML.XML;
	}


	#endregion

	internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
	{
		if (BloqueAsignacion != null)
		{
            BloqueAsignacion.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
		}

    }

	internal void RefactorizarObjeto(string AntiguoNombreObjeto,string NuevoNombreObjeto)
	{
		if (BloqueAsignacion != null)
		{
			BloqueAsignacion.RefactorizarObjeto(AntiguoNombreObjeto,  NuevoNombreObjeto);
		}
	}

	/// <summary>
	/// Without a final block the count is 0.
	/// </summary>
	internal Int32		VariableReferencias(VariableLUA variable)
	{
		if (BloqueAsignacion != null)
		{
			return BloqueAsignacion.VariableReferencias(variable);
		}
		return 0;
	}
}
