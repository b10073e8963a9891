using UnityEngine;

/// <summary>Marca algo del salón que no se puede atravesar.</summary>
public class Mueble : MonoBehaviour
{
}
