/*
 * Static UI strings and AI pilot names shared across the game, filled in by Awake on an instance
 * placed in a scene. Until some instance's Awake has run, every field is null, so readers such as
 * GetRandomAIPilotName depend on that instance being loaded first. A further instance re-runs
 * Awake and reassigns the same values.
 */
using UnityEngine;

public class string_values : MonoBehaviour {

	public static string speed;
	public static string lap;
	// Используется для переключения гонок, когда 1 стратовая гонка. Вместо двух кнопок - гонку выиграл/пройгал
	public static string ResultsNextRaceButtonTextWin; 
	public static string ResultsNextRaceButtonTextLost; 

	public static string DefaultPlayerName;
    public static string Share_Subject;
    public static string Share_Text;
	public static string StartNewGame;  
	public static string SelectLevel;  
	public static string Garage;  
	public static string Settings; 

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so indices run from 0 to Length -
	/// 1; names listed more than once are proportionally more likely to be picked.
	/// </summary>
	public static string GetRandomAIPilotName()
	{
		return AIPilotNames[Random.Range(0,AIPilotNames.Length)];
	}

		/// <summary>
		/// Static, so callers read it through the class; null until Awake assigns it.
		/// </summary>
		static  public string[] AIPilotNames;
		void Awake(){
			// A new array is built on each Awake, replacing any earlier one.
			AIPilotNames = new string[]{
				"William Grover Williams",
				"Henry Segrave",
				"Woolf Barnato",
				"Louis Wagner",
				"Eliška Junková",
				"Antonio Ascari",
				"Sir Henry 'Tim' Birkin",
				"Robert Benoist",
				"Giuseppe Campari",
				"Pietro Bordino",
				"Rudolf Caracciola",
				"Bernd Rosemeyer",
				"Luigi 'Gigi' Villoresi", 
				"Hans Stuck",
				"Jean-Pierre Wimille",
				"Achille Varzi",
				"Piero Taruffi",
				"Sir Malcolm Campbell",
				"Manfred von Brauchitsch",
				"Richard 'Dick' Seaman",
				"Tazio Nuvolari",
				"Stirling Moss",
				"Alberto Ascari",
				"Mike Hawthorn",
				"Bill Vukovich",
				"Juan Manuel Fangio",
				"Tony Brooks",
				"José Froilán González",
				"Jack Brabham",
				"Lee Petty",
				"Timo Mäkinen",
				"Vic Elford",
				"John Surtees",
				"Jim Clark",
				"AJ Foyt",
				"Pat Moss",
				"Jochen Rindt",
				"Phil Hill",
				"Mario Andretti",
				"Graham Hill",
				"Erik Carlsson",
				"Richard Petty",
				"Jack Brabham",
				"Dan Gurney",
				"Jody Scheckter",
				"Richard Petty",
				"Emerson Fittipaldi",
				"Sandro Munari",
				"Cale Yarborough",
				"Al Unser",
				"Gilles Villeneuve",
				"Henri Pescarolo",
				"Jacky Ickx",
				"Bobby Unser",
				"Mario Andretti",
				"Jackie Stewart",
				"Niki Lauda",
				"James Hunt",
				"Ronnie Peterson",
				"Walter Röhrl",
				"Ayrton Senna",
				"Dale Earnhardt",
				"Michèle Mouton",
				"Juha Kankkunen",
				"Niki Lauda",
				"Rick Mears",
				"Gilles Villeneuve",
				"Nigel Mansell",
				"Alain Prost",
				"Nelson Piquet",
				"Derek Bell",
				"Ari Vatanen",
				"Henri Toivonen",
				"Michael Schumacher",
				"Mika Häkkinen",
				"Carlos Sainz",
				"Tommi Mäkinen",
				"Dale Earnhardt",
				"Juha Kankkunen",
				"Jeff Gordon",
				"Alain Prost",
				"Ayrton Senna",
				"Nigel Mansell",
				"Colin McRae",
				"Jimmie Johnson",
				"Fernando Alonso",
				"Allan McNish",
				"Dario Franchitti",
				"Tom Kristensen",
				"Michael Schumacher",
				"Lewis Hamilton",
				"Sébastien Loeb",
				"Fernando Alonso",
				"Sébastien Loeb",
				"Lewis Hamilton",
				"Sebastian Vettel",
				"Kimi Räikkönen",
				"André Lotterer"
		
		};
		// Subject and body text used when sharing race results.
		Share_Subject = "Race results";
		Share_Text = "Race results #VintageCarRacing https://share.example/race";
		DefaultPlayerName = "Super Player";

		StartNewGame = "Start New Game";  
		SelectLevel = "Select Level";  
		Garage = "Garage";  
		Settings  = "Settings";  

		// Labels for the speed and lap readouts, set here with the other captions.
		speed = "speed";  
		lap = "loop";  
		ResultsNextRaceButtonTextWin = "Next Race";  
		ResultsNextRaceButtonTextLost = "Try Again";  
	}
}
