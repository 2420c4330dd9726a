using System;
using System.Reflection;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

/// <summary>
/// Runs a DialogMethods method by its exact public name.
/// </summary>
public class MethodTag : TagBase
{
    DialogMethods dialogMethods;


    public MethodTag()
    {
        dialogMethods = new DialogMethods();
    }

    public override Task Calling(string value)
    {
        
        // An unknown name returns null here; it is thrown as an ArgumentException, which the dialog
        // logs.
        MethodInfo method = dialogMethods.GetType().GetMethod(value);
        if (method == null)
        {
            throw new ArgumentException("There is no dialog method " + value);
        }

        // Вызываем метод
        method.Invoke(dialogMethods, null);
        return Task.CompletedTask;
    }
}
