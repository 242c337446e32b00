/*
 * Picks a quality level at startup from the longer screen side and the system memory in MB. For
 * example, 1920x1080 gives level 2; 1280x720 gives 0 with 512 MB and 1 with 1024 MB.
 */
using UnityEngine;

public class QualityManager : BaseGenericSingleton<QualityManager>
{
	protected override void UniqueAwake()
	{
	    base.UniqueAwake();

	    int maxScreenSizeVal = Mathf.Max(Screen.width, Screen.height);

        if (maxScreenSizeVal > 1400)
			{
				QualitySettings.SetQualityLevel(2);
			}
			else
			{
				if (maxScreenSizeVal > 680)
				{
					if (SystemInfo.systemMemorySize > 600)
					{
						QualitySettings.SetQualityLevel(1);
					}
					else
					{
						QualitySettings.SetQualityLevel(0);
					}
				}
				else
				{
					QualitySettings.SetQualityLevel(0);
				}
			}
	}
}
