/*
 * Loads tips from a tab-separated text asset into static lists indexed by tag, then shows a random
 * tip for the level's Scavenging or Driving tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipScript : MonoBehaviour 
{
	public UILabel spriteFont;
	public TextAsset sheet;
	
	static private List<string> strings = new List<string>();
	
	class tagBucket{
		internal string tag;
		internal List<int> stringIDs;
		public  tagBucket(string Tag){
			tag = Tag;
			stringIDs = new List<int>();
		}
	}
	
	static private Dictionary<string, tagBucket> tagBucketDictionary = new Dictionary<string, tagBucket>();
	static private List<tagBucket> tagBucketList = new List<tagBucket>();
	
	private int TextCol = 1;		//1 indexed returns column 2, the text column.
	private int TagCol = 0;			//0 indexed returns column 1, the tag column.
	
	
	void Start()
	{
		string[] lines = sheet.text.Split('\n');
		List<tagBucket> tempBuckets = new List<tagBucket>();
		// Row 0 is skipped as a header. A row with an empty tag column keeps the previous row's
		// tags, so 'Driving,Scavenging<tab>A' followed by '<tab>B' files both tips under both
		// tags. Tags are matched exactly as written, without trimming.
		for(int i = 1; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split('\t');
			if(fields[TagCol] != string.Empty)
			{
				tempBuckets.Clear();
				string[] _tags = fields[TagCol].Split(',');
				foreach(string _tag in _tags)
				{
					if(tagBucketDictionary.ContainsKey(_tag))
					{
						tempBuckets.Add(tagBucketDictionary[_tag]);
					}
					else
					{
						tagBucket tempBucket = new tagBucket(_tag);
						tempBuckets.Add(tempBucket);
						tagBucketDictionary.Add(_tag, tempBucket);
						tagBucketList.Add(tempBucket);
					}
				}
			}
			if(fields.Length > TextCol && fields[TextCol] != string.Empty)
			{
				strings.Add(fields[TextCol]);
				foreach(tagBucket _bucket in tempBuckets)
				{
					_bucket.stringIDs.Add(strings.Count-1);
				}
			}
		}
		if(Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			tagBucket bucket = tagBucketDictionary["Scavenging"];
			// Random.Range with ints excludes the upper bound, so any index in the bucket can be
			// picked.
			int stringID = bucket.stringIDs[Random.Range(0, bucket.stringIDs.Count)];
			// Turns literal backslash-n sequences in the sheet into real line breaks.
			spriteFont.text = strings[stringID].Replace("\\n", "\n");
		}
		else if(Application.loadedLevelName.StartsWith("DrivingLevel"))
		{
			tagBucket bucket = tagBucketDictionary["Driving"];
			int stringID = bucket.stringIDs[Random.Range(0, bucket.stringIDs.Count)];
			spriteFont.text = strings[stringID].Replace("\\n", "\n");
		}
	}
}
