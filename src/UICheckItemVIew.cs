/*
 * Ties one checklist row object to the CheckModel it displays.
 */
using UnityEngine;

public class UICheckItemVIew : MonoBehaviour
{
    public CheckModel checkModel;
}
