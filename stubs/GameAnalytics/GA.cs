// Stand-in for the GameAnalytics asset (GA, GA_User and their API objects): a service, so nothing
// is sent anywhere; every event is only recorded, in order, in GA.recorded.
using System.Collections.Generic;

public static class GA
{
	/// <summary>The events the game reported, oldest first, such as "Design: NewGameButtonPressed".</summary>
	public static readonly List<string> recorded = new List<string>();

	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
	public readonly GA_User User = new GA_User();
}

public class GA_Design
{
	public void NewEvent(string eventName) { GA.recorded.Add("Design: " + eventName); }
}

public class GA_User
{
	public enum Gender { Unknown }

	public void NewUser(Gender gender, int? birthYear, int? friendCount)
	{
		GA.recorded.Add("User: " + gender + ", born " + birthYear + ", friends " + friendCount);
	}
}
