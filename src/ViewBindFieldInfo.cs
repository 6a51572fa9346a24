/*
 * Mirrors one model property onto a UI label. BindLabelToModel attaches this view to the label's
 * object only once, initializes it with the model and subscribes PropChange. PropChange writes the
 * first event argument's text into the label.
 */
using UnityEngine;
using Core.MVC;
using System;

public class ViewBindFieldInfo : View
{
    UILabel uilabel;

    public static void BindLabelToModel(UILabel uilabel, Model model, Enum PropName)
    {
        if (uilabel.gameObject.GetComponent<ViewBindFieldInfo>() == null)
        {
            ViewBindFieldInfo vbf = uilabel.gameObject.AddComponent<ViewBindFieldInfo>();
            vbf.Init(model);
            vbf.uilabel = uilabel;
            vbf.BindModel(PropName, vbf.PropChange);
        }
    }

    void PropChange(params object[] value)
    {
        uilabel.text = value[0].ToString();
    }
}
