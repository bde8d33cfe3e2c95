// Enumeración para diferenciar orientaciones de hexágonos
[System.Serializable]public enum HexOrientation { Pointy, Flat };

// Enumeración de formas de grid
[System.Serializable] public enum MapShape { Rectangle, Hexagon, Parrallelogram, Triangle, OnePoint, Circle };

/// <summary>
/// Nine values in three rows, each row ordered Derecha, Centro, Izquierda; MedioCentro is 4, so row
/// 4/3=1, column 4%3=1.
/// </summary>
public enum GridPivotEnum {
    SuperiorDerecha, SuperiorCentro, SuperiorIzquierda,
    MedioDerecha, MedioCentro, MedioIzquierda,
    InferiorDerecha, InferiorCentro, InferiorIzquierda
}
