/*
 * Empty base type that damageables look up to disable a character's controller.
 */
using UnityEngine;

public abstract class BaseController : MonoBehaviour
{
}
