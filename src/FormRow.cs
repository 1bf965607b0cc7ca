/*
 * Sets up one row of a form and checks its answer. Awake writes the label text and fills the
 * dropdowns from the option lists, and ValidateRow later compares the selected option texts with
 * the expected solutions. The type field only changes which fields the inspector shows; at
 * runtime, behavior depends on which references are assigned.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class FormRow : MonoBehaviour
{
    [ValueDropdown("types")]
    public string type;
    /// <summary>
    /// These are the choices offered by the inspector dropdown for type.
    /// </summary>
    string[] types = { "label", "drop" };
    [Space]
    [HideIf("@type == \"drop\"")]
    public string label;
    [HideIf("@type == \"drop\"")]
    public TMP_Text labelElement;

    [Space]
    [ShowIf("@type == \"drop\"")]
    public TMP_Dropdown leftDropdown;
    public TMP_Dropdown rightDropdown;

    [Space]
    [ValueDropdown("leftElemtents")]
    [ShowIf("@type == \"drop\"")]
    public string leftSolution;
    [ValueDropdown("rightElemtents")]
    public string rightSolution;
    [Space]
    [ShowIf("@type == \"drop\"")]
    public List<string> leftElemtents = new List<string>();
    public List<string> rightElemtents = new List<string>();

    private void Awake()
    {
        if(labelElement)
        {
            labelElement.text = label;
        }
        if(leftDropdown)
        {
            leftDropdown.ClearOptions();
            leftDropdown.AddOptions(leftElemtents);
        }
        // The right dropdown is filled with no null check, so every row needs one assigned.
        rightDropdown.ClearOptions();
        rightDropdown.AddOptions(rightElemtents);
    }

    public bool ValidateRow()
    {
        // The right side is checked first, with an exact, case-sensitive match on the option text,
        // so rightSolution must equal an entry of rightElemtents as written.
        if(rightDropdown.options[rightDropdown.value].text != rightSolution)
        {
            return false;
        }
        // Rows without a left dropdown, such as label rows, pass on the right answer alone.
        if(leftDropdown)
        {
            if(leftDropdown.options[leftDropdown.value].text != leftSolution)
            {
                return false;
            }
            return true;
        }
        return true;
    }
}
