using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Extension helpers that move, rotate, scale, reset, copy and XML-serialize transforms;
/// pivot-based operations change both position and scale or rotation.
/// </summary>
public static class TransformExtensions
{
	//limit the size of your object when scaling, default unity scale limit 0.00001
	private const float minObjectScale = 0.00001f;
    //https://github.com/Unity-Technologies/VR-Samples/blob/master/Assets/VR_Starter_Kit_1_2/Scripts/UI_Scripts/VRKeypad.cs Basamos los metodos de scalado al del Vr Keypad
    //Local position de how you understand it
    public static Vector3 LocalPositionasChild(this Transform trans, Vector3 WordlPosition)//posicion global
    {
		// Converts a world point into this transform's local space, including its scale and
		// rotation.
		Matrix4x4 mW2L = trans.worldToLocalMatrix;
		return mW2L.MultiplyPoint3x4(WordlPosition);
	}
	//change object size based on lossyscale
	public static void SetLossyScale(this Transform trans, Vector3 lossy)//escalado
    {
		// Compares lossyScale, so the work is skipped only when the world scale already
		// matches.
		if (trans.lossyScale != lossy)
		{
			Transform tempParent = trans.parent;
			// Detaching makes localScale equal to world scale; SetParent keeps world values by
			// default, so re-parenting converts it back to local.
			trans.SetParent(null);
			trans.localScale = lossy;
			trans.SetParent(tempParent);
		}
	}
	public static void Scale(this Transform trans, Vector3 PivotPoint, Vector3 scaleFactorVector, out bool fails)
	{
		// Uses the object's own rotation as the pivot frame, so the factor is applied along the
		// object's own axes.
		trans.Scale(PivotPoint, trans.rotation, scaleFactorVector, out fails);
	}
	public static void Reset(this Transform Tr, Vector3 Position, Vector3 LocalScale)//posicion inicial
	{
		Tr.Reset(Position, Quaternion.identity, LocalScale);
	}
    public static void Reset(this Transform Tr, Transform From)//posicion inicial
    {
        Tr.Reset(From.position,From.rotation,From.localScale);
    }
    public static void Reset(this Transform Tr, Vector3 Position, Quaternion Rotation)//posicion inicial
    {
        Tr.Reset(Position, Rotation, Vector3.one);
    }
    public static void Reset(this Transform Tr, Vector3 Position)//posicion inicial
    {
        Tr.Reset(Position, Quaternion.identity, Vector3.one);
    }
    public static void Reset(this Transform Tr, Vector3 Position, Quaternion Rotation, Vector3 LocalScale)//posicion inicial
    {
        // Sets position and rotation in one call, then scale, so world position is unaffected by
        // the scale change.
        Tr.SetPositionAndRotation(Position, Rotation);
        Tr.localScale = LocalScale;
	}
    public static void RotateAroundPivotByDelta(this Transform Tr, Vector3 PivotRotation, Quaternion RotacionDelta)//rota un objeto alrededor de un punto, por un delta sobre su localposition
    {
        // The new rotation is the current world rotation combined with the delta, rotated around
        // the pivot in world space.
        Tr.RotateAroundPivot(PivotRotation, Tr.rotation.add(RotacionDelta), false);
    }
    public static void RotateAroundPivotFromGlobalGizmo(this Transform Tr, Vector3 PivotRotation, Quaternion AntiguaRotacion, Quaternion NuevaRotacion)//rota un objeto alrededor de un punto, por un delta sobre su localposition
    {
       Transform PadreOriginal = Tr.parent;
       Vector3 ScaleOriginal = Tr.localScale;
       // The shared Tmp transform is placed at the pivot with the old rotation, so parenting Tr to
       // it and rotating it moves Tr around the pivot.
       RotacionPTW.Tmp.Reset(PivotRotation, AntiguaRotacion);//En el nuevo realizamos aceleramos la rotacion al modo del tranform
       // Parenting keeps Tr's world pose, so it follows Tmp's rotation as a rigid child.
       Tr.SetParent(RotacionPTW.Tmp);
       RotacionPTW.Tmp.RotateAroundPivot(PivotRotation, RotacionPTW.Tmp.rotation, NuevaRotacion, false); // Reescalamos la rotacion
       Tr.SetParent(PadreOriginal);
       // Restores local scale after re-parenting back, since re-parenting can alter it.
       Tr.localScale = ScaleOriginal;//lo puse por que al perernder un objeto sin hijo el triada hago un scale y el que tenia lo deja en cero
    }
    public static void RePairTransform(this Transform Tr)//por error actual en gizmo de volver a 1 la matriz del elemento cuando pulsas localPosition
    {
        Vector3 Aux = Tr.localPosition;
        // Any component beyond plus or minus one billion is treated as corrupted and the whole
        // vector is reset, not just that component.
        if (Aux.x > (1000 * 1000 * 1000) || Aux.x < (-1000 * 1000 * 1000) || Aux.y > (1000 * 1000 * 1000) || Aux.y < (-1000 * 1000 * 1000) || Aux.z > (1000 * 1000 * 1000) || Aux.z < (-1000 * 1000 * 1000))
        {
            Aux = Vector3Extensions.nulo;
            DebugPTW.LogError("Error en LocalPosition " + Tr.gameObject.name);
            Tr.localPosition = Aux;
        }
     
        Aux = Tr.localEulerAngles;
        if (Aux.x > (1000 * 1000 * 1000) || Aux.x < (-1000 * 1000 * 1000) || Aux.y > (1000 * 1000 * 1000) || Aux.y < (-1000 * 1000 * 1000) || Aux.z > (1000 * 1000 * 1000) || Aux.z < (-1000 * 1000 * 1000))
        {
            Aux = Vector3Extensions.nulo;
            DebugPTW.LogError("Error en localEulerAngles " + Tr.gameObject.name);
            Tr.localEulerAngles = Aux;
        }
        // A corrupted scale is also replaced by Vector3Extensions.nulo, the same value used for
        // position and angles.
        Aux = Tr.localScale;
        if (Aux.x > (1000 * 1000 * 1000) || Aux.x < (-1000 * 1000 * 1000) || Aux.y > (1000 * 1000 * 1000) || Aux.y < (-1000 * 1000 * 1000) || Aux.z > (1000 * 1000 * 1000) || Aux.z < (-1000 * 1000 * 1000))
        {
            Aux = Vector3Extensions.nulo;
            DebugPTW.LogError("Error en localScale " + Tr.gameObject.name);
            Tr.localScale = Aux;
        }
 
    }

    public static void RotateAroundPivot(this Transform Tr, Vector3 PivotRotation, Quaternion NuevaRotacion, bool LocalRotation)//rota un objeto alrededor de un punto
    {
        Tr.RotateAroundPivot(PivotRotation, Tr.rotation, NuevaRotacion, LocalRotation);
    }
    public static void RotateAroundPivot(this Transform Tr, Vector3 PivotRotation, Quaternion AntiguaRotacion, Quaternion NuevaRotacion, bool LocalRotation)//rota un objeto alrededor de un punto
    {
        // Interprets NuevaRotacion as local: applies it temporarily to read the matching world
        // rotation, then restores the original before moving.
        if (LocalRotation)//AJUSTE PARA TENER EN CUENTA LA LOCALROTATION
        {
            Quaternion AuxRotacionInicial = Tr.rotation;
            Tr.localRotation = NuevaRotacion;
            NuevaRotacion = Tr.rotation;
            Tr.rotation = AuxRotacionInicial;
        }
        // Position is computed from the old and new world rotations around the pivot, so
        // AntiguaRotacion must be the rotation the object has now.
        Vector3 Posicion = RotacionPTW.RotarPosicionUnicoVector(Tr.position, PivotRotation, AntiguaRotacion, NuevaRotacion,Tr.parent);//calculamos la rotacion del objeto a trozo del pibote
        Tr.SetPositionAndRotation(Posicion, NuevaRotacion);
    }



    //SCALE BY POINT
    public static void Scale(this Transform trans, Vector3 PivotPoint, Quaternion RotacionPivotPoint, Vector3 scaleFactorVector, out bool fails)
    {
        // A factor of one changes nothing, so it returns early and reports no failure.
        if (scaleFactorVector == Vector3.one)
        {
            fails = false;
            return;
        }
        Transform MyTransform = trans.gameObject.transform;
        //change from pivot space back to transform local space in the same manner as B is changed to A in the first exmplanation
        scaleFactorVector = Math3d.RotateVectorFromToMIMENIX(RotacionPivotPoint, trans.rotation, scaleFactorVector, out fails);
        scaleFactorVector = scaleFactorVector.ABS();
        //remember original objects scale in local space (the current scale)
        Vector3 ObjectCurrentScale = MyTransform.localScale;
        //new original scale
        Vector3 newObjectCurrentScale = Vector3.Scale(ObjectCurrentScale, scaleFactorVector);

        // A zero component is replaced by the minimum scale so later divisions and child
        // transforms never see exact zero.
        if (newObjectCurrentScale.x == 0f) newObjectCurrentScale.x = minObjectScale;
        if (newObjectCurrentScale.y == 0f) newObjectCurrentScale.y = minObjectScale;
        if (newObjectCurrentScale.z == 0f) newObjectCurrentScale.z = minObjectScale;


        //this need to be invariant to the objects current local scale
        //so put the original scale into mathemetical space a use this an ajustement factor
        //calculate ajustement factor
        Vector3 ObjectCurrentScaleInverse = MyTransform.localScale;

        if (ObjectCurrentScaleInverse.x == 0f) ObjectCurrentScaleInverse.x = minObjectScale;
        if (ObjectCurrentScaleInverse.y == 0f) ObjectCurrentScaleInverse.y = minObjectScale;
        if (ObjectCurrentScaleInverse.z == 0f) ObjectCurrentScaleInverse.z = minObjectScale;

        // Ratio of new to old local scale per axis; old scale 2 with factor 3 gives new 6 and
        // ratio 3.
        Vector3 ajustmentFactor = Vector3.Scale(newObjectCurrentScale, new Vector3(1f / ObjectCurrentScaleInverse.x, 1f / ObjectCurrentScaleInverse.y, 1f / ObjectCurrentScaleInverse.z));

        //sclae based on center/pivot position
        Vector3 dirFromPivot = MyTransform.position - PivotPoint;

        Vector3 trapRight = MyTransform.right;
        Vector3 trapUp = MyTransform.up;
        Vector3 trapForward = MyTransform.forward;

        // Offset from the pivot split along the object's own axes, so each axis distance is scaled
        // by that axis's ratio.
        float jumpRight = Vector3.Dot(trapRight, dirFromPivot);
        float jumpUp = Vector3.Dot(trapUp, dirFromPivot);
        float jumpForward = Vector3.Dot(trapForward, dirFromPivot);

        if (scaleFactorVector.x != 0f) jumpRight *= ajustmentFactor.x;

        if (scaleFactorVector.y != 0f) jumpUp *= ajustmentFactor.y;

        if (scaleFactorVector.z != 0f) jumpForward *= ajustmentFactor.z;
        //assign new scale here or child object will not scale with parent
        MyTransform.localScale = newObjectCurrentScale;
        // Rebuilds position from the pivot; an object 1 unit right of the pivot scaled by 2 ends 2
        // units right.
        MyTransform.position = PivotPoint + trapRight * jumpRight + trapUp * jumpUp + trapForward * jumpForward;

    }

    public static void SetToGlobalScale(this Transform trans, Vector3 Scale)
    {
        // Scale is reset to one first so the world-to-local matrix holds only the parents' scale
        // and rotation.
        trans.localScale = Vector3.one;
        Matrix4x4 m = trans.worldToLocalMatrix;
        // Clearing the translation column makes the matrix act on Scale as a direction, not a
        // point.
        m.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
        trans.localScale = m.MultiplyPoint(Scale);
        // Rotation in the parent chain can give negative components; absolute values keep the
        // scale positive.
        trans.localScale = new Vector3(Math.Abs(trans.localScale.x), Math.Abs(trans.localScale.y), Math.Abs(trans.localScale.z));
    }
    //adding XML serialization to your already made transform
    public static StringBuilder ToXML(this Transform t)
    {
        // A null transform gives an empty builder instead of throwing.
        if (t != null)
        {
            Transformada TrasnformadaXML = new Transformada();
            TrasnformadaXML.TransformToTransformada(t);
            return TrasnformadaXML.ToXML();
        }
		else
		{
            return new StringBuilder("");
        }       
    }
	public static void FromXML(this Transform t, StringBuilder xml)
	{
        if (t != null)
        {
            Transformada TrasnformadaXML = new Transformada(xml);
            TrasnformadaXML.TrasnformadaToTransform(ref t);
        }       
    }
    public static void Reset(this Transform t)//posicion inicial
    {
        t.Reset(true);
    }
    public static void Reset(this Transform t, bool tambienGlobal)//posicion inicial
    {
        if (tambienGlobal)
        {
            // World pose is zeroed first; the local reset that follows then decides the final
            // pose.
            t.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        }
        t.localPosition = Vector3.zero;
        t.localEulerAngles = Vector3.zero;
        t.localScale = Vector3.one;
    }

    // METODOS DE COPIADO DE ATRIBUTOS
    public static void Copy(this Transform t, GameObject Target, bool Local, bool Copy)
    {
        if (Copy)
        {
            if (Local)
            {
                Target.transform.localPosition = t.localPosition;
                Target.transform.localEulerAngles = t.localEulerAngles;
                Target.transform.localScale = t.localScale;
            }
                
            else
            {
                Target.transform.position = t.position;
                Target.transform.eulerAngles = t.eulerAngles;
                // Local scale is copied even in world mode, so with differently scaled parents the
                // world size differs.
                Target.transform.localScale = t.localScale;
            }
               

        }
    }
    public static void Copy(this Transform t, Transform Target, bool Local, bool Copy)
    {
        if (Copy)
        {
            if (Local)
            {
                Target.localPosition = t.localPosition;
                Target.localEulerAngles = t.localEulerAngles;
                Target.localScale = t.localScale;
            }

            else
            {
                Target.position = t.position;
                // Scale stays local in world mode, as in the GameObject overload.
                Target.eulerAngles = t.eulerAngles;
                Target.localScale = t.localScale;
            }


        }
    }
}
