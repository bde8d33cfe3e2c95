/*
 * Holds one building's settings as flat fields and moves them between two forms. One form is XML
 * text, through PTW_XML in ToXML and FromXML. The other is the BuildingModifier of a
 * CScapeElementoPTW, through ToBuildingModifier and FromBuildingModifier. Many fields map onto
 * single components of the modifier's vectors, such as colorVariation.z or colorVariation2.w, and
 * not onto named properties. To save a building, call FromBuildingModifier and then ToXML; to
 * restore it, call FromXML and then ToBuildingModifier. SuportSkewing is not stored: it is
 * computed from SkewAmount.
 */
using System;
using System.Text;
using UnityEngine;
using CScape;


public class BuildingDataPTW 
{
    public int FloorLevelShape;
    public int FrontFacadeShape;
    public int LateralFacadeShape;
    public int SubdivisionShape;
    public int HeightSubdivision;
    public int WidthSubdivision;
    public int FacadeMat1;
    public int FacadeMat2;
    public int FacadeLateral1;
    public int FacadeLateralMat2;
    public int RoottopMat;
    public int BuildingColor;
    public int WindowsBorderColor;
    public int WindowsGlassColor;
    public int BlindsOpen;
    public int ShopSingsDensity;
    public bool UseGraffiti;
    public bool UseAdvertisingPanels;
    public int BuildingDepth;
    public int FloorNumber;
    public int BuildingWidth;
    public bool NoFloorlevel;
    public Vector3 LocalPos;
    public Vector3 LocalRot;

    /// <summary>
    /// Set by each To or From call to the element's modifier, so it holds the modifier used last.
    /// </summary>
    BuildingModifier bm;

    /// <summary>
    /// FromXML falls back to "-1" here, where every other field passes "0".
    /// </summary>
    internal int PrefabIndex;
    float _SkewAmount;

    /// <summary>
    /// True whenever the skew is non-zero: 0.25 gives true and 0 gives false. It cannot be set
    /// directly.
    /// </summary>
    public bool SuportSkewing
    {
        get
        {
            return (_SkewAmount != 0);
        }
    }

    public float SkewAmount
    {
        get
        {
            return _SkewAmount;
        }
        set
        {
            _SkewAmount = value;
        }
    }
    public float ScaleFloors;
    public float ExtendFounDations;
    public float ExtendFoundationsThreshold;

    /// <summary>
    /// These private fields can only be filled through FromXML or FromBuildingModifier.
    /// </summary>
    float FaccadeLightsHeight;
    float FaccadeLightsTiling;
    float LightsR;
    float LightsB;
    int uniqueMapping;

    /// <summary>
    /// Writes one node per field, then wraps them all in an "EdData" node. The order of the calls
    /// matters where a tag repeats, because FromXML matches repeated tags in sequence.
    /// </summary>
    public StringBuilder ToXML() 
    {
        PTW_XML _PtwXml = new PTW_XML();
        _PtwXml.CrearNodo("FLS", FloorLevelShape,true); 
        _PtwXml.CrearNodo("FFS", FrontFacadeShape,true);
        _PtwXml.CrearNodo("LFS", LateralFacadeShape,true);
        _PtwXml.CrearNodo("SS", SubdivisionShape, true);
        _PtwXml.CrearNodo("HS", HeightSubdivision, true);
        _PtwXml.CrearNodo("WS", WidthSubdivision, true);
        _PtwXml.CrearNodo("F1", FacadeMat1, true);
        _PtwXml.CrearNodo("F2", FacadeMat2, true);
        _PtwXml.CrearNodo("FL1", FacadeLateral1, true);
        _PtwXml.CrearNodo("FL2", FacadeLateralMat2, true);
        _PtwXml.CrearNodo("RM", RoottopMat, true);
        // The two "BC" nodes are written with BuildingColor first and WindowsBorderColor second,
        // which is the order in which FromXML assigns them.
        _PtwXml.CrearNodo("BC", BuildingColor, true);
        _PtwXml.CrearNodo("BC", WindowsBorderColor, true);
        _PtwXml.CrearNodo("GC", WindowsGlassColor, true);
        _PtwXml.CrearNodo("BO", BlindsOpen, true);
        _PtwXml.CrearNodo("SD", ShopSingsDensity, true);
        _PtwXml.CrearNodo("UG", UseGraffiti, true);
        _PtwXml.CrearNodo("AP", UseAdvertisingPanels, true);
        _PtwXml.CrearNodo("BD", BuildingDepth, true);
        _PtwXml.CrearNodo("FN", FloorNumber, true);
        _PtwXml.CrearNodo("BW", BuildingWidth, true);
        _PtwXml.CrearNodo("NF", NoFloorlevel, true);
        _PtwXml.CrearNodo("Pi", PrefabIndex, true);
        _PtwXml.CrearNodo("LP", LocalPos, true);
        _PtwXml.CrearNodo("LR", LocalRot, true);
        // Written out, but on load the value is rebuilt from the "SA" node through SkewAmount.
        _PtwXml.CrearNodo("SS", SuportSkewing, true);
        _PtwXml.CrearNodo("SA", SkewAmount, true);
        _PtwXml.CrearNodo("SF", ScaleFloors, true);
        _PtwXml.CrearNodo("EF", ExtendFounDations, true);
        _PtwXml.CrearNodo("EFT", ExtendFoundationsThreshold, true);        
        _PtwXml.CrearNodo("FCH", FaccadeLightsHeight, true);
        _PtwXml.CrearNodo("FCT", FaccadeLightsTiling, true);
        _PtwXml.CrearNodo("LTR", LightsR, true);
        _PtwXml.CrearNodo("LTB", LightsB, true);
        _PtwXml.CrearNodo("UM", uniqueMapping, true);
        return _PtwXml.CrearNodoFinal("EdData",_PtwXml.XML);
    }
    public void FromXML(string xml)
    {
        // Each Nodo call gets a tag and a fallback text; the reads follow the same order in which
        // ToXML writes.
        PTW_XML _XML = new PTW_XML(xml); 
        FloorLevelShape = _XML.Nodo("FLS","","0", true).ToINT();
        FrontFacadeShape = _XML.Nodo("FFS", "", "0", true).ToINT();
        LateralFacadeShape = _XML.Nodo("LFS", "", "0", true).ToINT();
        SubdivisionShape = _XML.Nodo("SS", "", "0", true).ToINT();
        HeightSubdivision = _XML.Nodo("HS", "", "0", true).ToINT();
        WidthSubdivision = _XML.Nodo("WS", "", "0", true).ToINT();
        FacadeMat1 = _XML.Nodo("F1", "", "0", true).ToINT();
        FacadeMat2 = _XML.Nodo("F2", "", "0", true).ToINT();
        FacadeLateral1 = _XML.Nodo("FL1", "", "0", true).ToINT();
        FacadeLateralMat2 = _XML.Nodo("FL2", "", "0", true).ToINT();
        RoottopMat = _XML.Nodo("RM", "", "0", true).ToINT();
        // Both read a "BC" node. Nodo reads forward, so WindowsBorderColor gets the second one.
        BuildingColor = _XML.Nodo("BC", "", "0", true).ToINT();
        WindowsBorderColor = _XML.Nodo("BC", "", "0", true).ToINT();
        WindowsGlassColor = _XML.Nodo("GC", "", "0", true).ToINT();
        BlindsOpen = _XML.Nodo("BO", "", "0", true).ToINT();
        ShopSingsDensity = _XML.Nodo("SD", "", "0", true).ToINT();
        UseGraffiti = _XML.Nodo("UG", "", "0", true).ToBool();
        UseAdvertisingPanels = _XML.Nodo("AP", "", "0", true).ToBool();
        BuildingDepth = _XML.Nodo("BD", "", "0", true).ToINT();
        FloorNumber = _XML.Nodo("FN", "", "0", true).ToINT();
        BuildingWidth = _XML.Nodo("BW", "", "0", true).ToINT();
        NoFloorlevel = _XML.Nodo("NF", "", "0", true).ToBool();
        PrefabIndex = _XML.Nodo("Pi", "", "-1", true).ToINT();
        // Position and rotation are parsed back into Vector3 values from the text written by
        // ToXML.
        LocalPos = _XML.Nodo("LP", "", "0", true).toVector3(true);
        LocalRot = _XML.Nodo("LR", "", "0", true).toVector3(true);        
        // Setting SkewAmount also decides SuportSkewing.
        SkewAmount = _XML.Nodo("SA", "", "0", true).ToFloat();
        ScaleFloors = _XML.Nodo("SF", "", "0", true).ToFloat();
        ExtendFounDations = _XML.Nodo("EF", "", "0", true).ToFloat();
        ExtendFoundationsThreshold= _XML.Nodo("EFT", "", "0", true).ToFloat();
        FaccadeLightsHeight = _XML.Nodo("FCH", "", "0", true).ToFloat();
        FaccadeLightsTiling = _XML.Nodo("FCT", "", "0", true).ToFloat();
        LightsR = _XML.Nodo("LTR", "", "0", true).ToFloat();
        LightsB = _XML.Nodo("LTB", "", "0", true).ToFloat();
        uniqueMapping = _XML.Nodo("UM", "", "0", true).ToINT();
        
    }


    /// <summary>
    /// Same as the two-argument overload, with UpdateCity always run.
    /// </summary>
    public void ToBuildingModifier(CScapeElementoPTW bm1)
    {
        ToBuildingModifier(bm1, true);
    }

    /// <summary>
    /// Copies every field onto the modifier. With Updatecity false the values are set but
    /// UpdateCity is not called. The element is marked Dirty in both cases.
    /// </summary>
    public void ToBuildingModifier(CScapeElementoPTW bm1, bool Updatecity)
    {
        bm = bm1.BuildingModifier;
        
        bm.colorVariation4.x = FloorLevelShape;
        bm.materialId2 = FrontFacadeShape;
        bm.materialId3 = LateralFacadeShape;
        bm.materialId5 = SubdivisionShape;
        bm.colorVariation2.y = HeightSubdivision;
        bm.colorVariation2.z = WidthSubdivision;
        bm.colorVariation3.x = FacadeMat1;
        bm.colorVariation3.y = FacadeMat2;
        bm.colorVariation5.x = FacadeLateral1;
        bm.colorVariation5.y = FacadeLateralMat2;
        bm.rooftopID = RoottopMat;
        bm.colorVariation.z = BuildingColor;
        bm.borderCol = WindowsBorderColor;
        bm.colorVariation2.x = WindowsGlassColor;               
        bm.colorVariation2.w = BlindsOpen;
        bm.lightsOnOff2 = ShopSingsDensity;        
        bm.useGraffiti = UseGraffiti;
        bm.useAdvertising = UseAdvertisingPanels;
        bm.floorNumber = FloorNumber;
        bm.buildingDepth = BuildingDepth;
        bm.buildingWidth = BuildingWidth;
        bm.hasNoFloorLevel = NoFloorlevel;
        bm.PrefabIndex = PrefabIndex;
        // Applied straight to the modifier's transform, relative to its parent.
        bm.transform.localPosition = LocalPos;
        bm.transform.localEulerAngles = LocalRot;
        // Derived from SkewAmount: a non-zero skew turns skewing support on.
        bm.supportSkewing = SuportSkewing;
        bm.skew = SkewAmount; 
        bm.scale = ScaleFloors;
        bm.extendFoundations = ExtendFounDations;
        bm.extFoundationsTreshhold = ExtendFoundationsThreshold;
        bm.colorVariation.x = FaccadeLightsHeight;
        bm.lightsOnOff = FaccadeLightsTiling; 
        bm.colorVariation.y = LightsR;
        bm.colorVariation.w = LightsB;
        bm.uniqueMapping = uniqueMapping;

        if(Updatecity)
            bm.UpdateCity();

        bm1.Dirty = true;
    }

    /// <summary>
    /// If the element has no modifier, the method returns and leaves every field unchanged. bm is
    /// still set to null.
    /// </summary>
    public void FromBuildingModifier(CScapeElementoPTW bm1)
    {
        bm = bm1.BuildingModifier;
        if (bm == null)
            return;
        // The int casts truncate, for example 2.9 becomes 2, so a fractional value on the modifier
        // does not survive a round trip through these fields.
        FloorLevelShape = (int)bm.colorVariation4.x;
        FrontFacadeShape = (int)bm.materialId2;
        LateralFacadeShape = (int)bm.materialId3;
        SubdivisionShape = (int)bm.materialId5;
        HeightSubdivision = (int)bm.colorVariation2.y;
        WidthSubdivision = (int)bm.colorVariation2.z;
        FacadeMat1 = (int)bm.colorVariation3.x;
        FacadeMat2 =(int)bm.colorVariation3.y;
        FacadeLateral1 = (int)bm.colorVariation5.x;
        FacadeLateralMat2 = (int)bm.colorVariation5.y;
        RoottopMat = bm.rooftopID;
        BuildingColor = (int)bm.colorVariation.z;
        WindowsBorderColor = (int)bm.borderCol;
        WindowsGlassColor = (int)bm.colorVariation2.x;
        BlindsOpen = (int)bm.colorVariation2.w;
        ShopSingsDensity = (int)bm.lightsOnOff2;
        UseGraffiti = (bool)bm.useGraffiti;
        UseAdvertisingPanels = (bool)bm.useAdvertising;
        FloorNumber = bm.floorNumber;
        BuildingDepth = bm.buildingDepth;
        BuildingWidth = bm.buildingWidth;
        NoFloorlevel = (bool)bm.hasNoFloorLevel;
        PrefabIndex = bm.PrefabIndex;
        LocalPos = bm.transform.localPosition;
        // Unity returns euler angles in the range 0 to 360, so a rotation set as -90 is read back
        // as 270.
        LocalRot = bm.transform.localEulerAngles;
        // The modifier's supportSkewing flag is not read. SuportSkewing follows the skew value
        // alone.
        SkewAmount = bm.skew;
        ScaleFloors = bm.scale;
        
        ExtendFounDations = bm.extendFoundations;
        ExtendFoundationsThreshold = bm.extFoundationsTreshhold;

        FaccadeLightsHeight = bm.colorVariation.x;
        FaccadeLightsTiling = (float)bm.lightsOnOff;
        LightsR = bm.colorVariation.y;
        LightsB = bm.colorVariation.w;
        uniqueMapping = bm.uniqueMapping;

    }


}
