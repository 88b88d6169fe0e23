/*
 * Plays a random one-shot effect clip when the input dispatcher reports an album press, a capture
 * press or a bubble-blow release. Awake subscribes one handler per input and OnDestroy removes the
 * same three. Every handler funnels into one shared picker that plays on the single fxSource.
 */
using System;
using System.Collections.Generic;
using Infra;
using UnityEngine;
using UnityEngine.Audio;
public class AudioController : MonoBehaviour
{
    [SerializeField] private AudioSource fxSource; // Assign the AudioSource component in the Inspector

    [Header("Camera Open Sounds")]
    [SerializeField] private List<AudioClip> camOpenClips = new List<AudioClip>();

    [Header("Camera Take Picture Sounds")]
    [SerializeField] private List<AudioClip> camPictureClips = new List<AudioClip>();

    [Header("Blow Bubble Sounds")]
    [SerializeField] private List<AudioClip> blowBubbleClips = new List<AudioClip>();

    private void Awake()
    {
        InputProxyDispatcher.RegisterToAlbumPressed(PlayCameraSound);
        InputProxyDispatcher.RegisterToCapturePressed(PlayPictureSound);
        InputProxyDispatcher.RegisterToBlowBubbleReleased(PlayBubbleSound);
    }

    // Play Methods
    private void PlayBubbleSound()
    {
        PlaySoundFromList(blowBubbleClips);
    }

    private void PlayPictureSound()
    {
        PlaySoundFromList(camPictureClips);
    }

    private void PlayCameraSound()
    {
        PlaySoundFromList(camOpenClips);
    }

    // Core Sound Logic
    private void PlaySoundFromList(List<AudioClip> clips)
    {
        // Random.Range with int arguments excludes the upper bound, so with 3 clips the index is
        // 0, 1 or 2. Each list needs at least one clip, because an empty list still indexes 0 and
        // throws.
        fxSource.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Count)]);
    }
    
    private void OnDestroy()
    {
        InputProxyDispatcher.UnregisterToAlbumPressed(PlayCameraSound);
        InputProxyDispatcher.UnregisterToCapturePressed(PlayPictureSound);
        InputProxyDispatcher.UnregisterToBlowBubbleReleased(PlayBubbleSound);
    }
}
