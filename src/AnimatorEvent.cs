/*
 * Parses a "volume,index" string and plays that sound index at this object's position.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour
{
  public void Event_SoundIndex(string param)
  {
    var arr = param.Split(',');
    float volume = float.Parse(arr[0]);
    int effectIndex = int.Parse(arr[1]);
    
    cSoundBox.sThis.PlaySound(effectIndex, transform.position, volume);
  }
}
