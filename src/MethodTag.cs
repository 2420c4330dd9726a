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
        
        // An unknown name returns null here and the Invoke below throws NullReferenceException.
        MethodInfo method = dialogMethods.GetType().GetMethod(value);

        // Вызываем метод
        method.Invoke(dialogMethods, null);
        return Task.CompletedTask;
    }
}
