/*
 * Exposes start and stop calls around text printing, each with an empty body.
 */
using System.Buffers.Text;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class TypingAudio
{
    public void TextPrintStop()
    {

    }

    public void TextPrintStart()
    {

    }
}
