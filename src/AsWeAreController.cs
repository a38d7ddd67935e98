/*
 * Drives a two-team party quiz on NGUI labels and buttons. Presses move through three intro pages,
 * then fifteen challenge rounds, then a result screen. A press starts the instruction fade-out,
 * and the tween's finish callback does the work: it advances the intro page or round and sets new
 * text. Update repaints scores, the round counter and button captions from that state every frame.
 * Challenge texts are drawn at random and removed, so none repeats within a game.
 */
using UnityEngine;
using System.Collections.Generic;

public class AsWeAreController : MonoBehaviour {
    public const int MAX_ROUNDS = 15;
    public const int GUARANTEED_FUN_ROUNDS = 3;
    public const int GUARANTEED_DEEP_ROUNDS = 1;
    // the ratio of cards chosen that will be the deep questions (starting from 0, capping at 11)
    public const float DEEP_RATIO = 1.0f;
    
    public const string CONTINUE_TEXT = "Continue";
    public const string START_TEXT = "[dddd22]Start game";
    public const string RESET_TEXT = "Play again?";
    public const string WIN_INSTR_1 = "Team ";
    public const string WIN_INSTR_2 = " has the most points. Hooray for them.\nPlay again?";
    public const string TIE_INSTR = "It's a tie! Isn't that nice?";

    /// <summary>
    /// Pool for light challenges: rounds 1–3 always draw from it, and middle rounds draw from it
    /// with falling odds.
    /// </summary>
    public static readonly string[] FUN_INSTRUCTIONS = new string[] {
	"Do 10 jumping jacks",
	"Do 5 push-ups",
	"Do 5 sit-ups",
	"I spy with my little eye, something beginning with Z…",
	"Run the perimeter of the room.",
	"Hug all the other players",
	"Trade a piece of clothing with your teammate",
	"Balance a book on your head for ten seconds",
	"Win a staring contest with an opponent",
	"Win an arm wrestling contest with an opponent",
	"Recite the alphabet backwards",
	"Make an opponent laugh",
	"Poke the back of an opponent's head",
	"Win a thumb war with an opponent",
	"Invent and define a new onomatopoeia",
	"Lift an opponent for five seconds",
	"Touch your toes",
	"Sing the chorus to your favorite song",
	"Do an impression of an opponent",
	"Do an impression of a teammate",
	"Assume the fetal position",
	"Win a dance contest by popular vote",
	"Win a breath holding contest with an opponent",
	"Win a chicken impersonation contest by popular vote" 
    };
    /// <summary>
    /// Pool for personal questions: rounds 14 and 15 always draw from it. With fifteen rounds it
    /// can never be emptied.
    /// </summary>
    public static readonly string[] DEEP_INSTRUCTIONS = new string[] {
	"Describe the last dream you had",
	"Tell us how you describe yourself to others",
	"Describe your own personality",
	"Describe how your last relationship ended",
	"Describe your first relationship",
	"Tell us what you think of dogs",
	"Tell us your favorite food and why",
	"Tell us your greatest regret",
	"Describe your earliest memory",
	"Tell us something about your childhood that makes you sad",
	"Tell us something about your childhood that makes you happy",
	"Tell us an opinion you hold but know you shouldn’t",
	"Tell us the cruelest thing you've ever done",
	"Describe how your opinion of the other players has changed during this game",
	"Tell us your guiltiest pleasure and why",
	"Describe the most extravagant thing you've ever bought",
	"Tell us would you most like to live and why",
	"Describe where you see yourself in five years",
	"Describe where you see yourself in twenty years",
	"Tell us what you thought your life would be like by now when you were a child",
	"Describe what would you change about who you are",
	"Describe the circumstances around your first kiss",
	"Tell us when you last finished a book",
	"Tell us your greatest talent",
	"Tell us your greatest weakness",
	"Tell us your greatest vice",
	"Describe something you like about an opponent's personality",
	"Describe something you dislike about a team mate's personality",
	"Tell us your New Year’s Resolutions from this year and if you are still following them",
	"Describe what your job would be if money was irrelevant",
	"Tell us a lie you tell yourself",
	"Tell us what you think of religion",
	"Describe one thing you would change about the world and why",
	"Tell us where you would most like to travel to and why",
	"Tell us your least favorite place you've ever been and why"
    };
    /// <summary>
    /// Shown in order before play starts; instructionsRound indexes this array until it reaches its
    /// length.
    /// </summary>
    public static readonly string[] PREINSTRUCTIONS = new string[] {
	"As We Are is a game for two teams of friends and acquaintances.\nPlease split into two teams, then press Z or M to continue.",
	"Each round this window will display a challenge.\nPress your team's key (Z or M) after one of your teammates has completed the challenge to earn a point for your team.",
	"There will be " + MAX_ROUNDS + " challenges. The first team to complete each challenge wins the point for that round.\n\nPress Z or M to begin."
    };
    
    // instructions, buttons, ...
    public UILabel[] buttonLabels;
    public UILabel[] scoreLabels;
    public UIButton[] buttons;
    public ParticleSystem[] particles;
    public UILabel instructions;
    public UILabel roundLabel;
    public TweenAlpha instructionsTween;
    
    public AudioClip selectSound, scoreSound, gameOverMusic;

    // game state variables
    private string[] defButtonLabelText;
    private int[] score;
    private bool gameStarted;
    private bool gameOver;
    private int round;
    
    private int instructionsRound;
    private List<string> funText;
    private List<string> deepText;
    
    private AudioSource audioSource;

    // Use this for initialization
    void Awake() {
	audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start() {
	// Cache default text, initial score
	defButtonLabelText = new string[buttonLabels.Length];
	// Sized from scoreLabels, but GetNewText compares only indices 0 and 1, so the result screen
	// assumes two teams.
	score = new int[scoreLabels.Length];

	for (int i = 0; i < buttonLabels.Length; i++) {
	    defButtonLabelText[i] = buttonLabels[i].text;
	}

	// Set up button callbacks, etc.
	for (int i = 0; i < buttons.Length; i++) {
	    // prevent i from being captured
	    int team = i;
	    // Each closure passes its button's array index as the team, so buttons, scoreLabels and
	    // particles must share the same team order.
	    EventDelegate.Add(buttons[i].onClick, () => ButtonClicked(team));
	}

	// Round changes happen here, after the fade finishes, not at click time, so text swaps while
	// the label is hidden.
	EventDelegate.Add(instructionsTween.onFinished, OnFinished);
	
	// Instantiate lists for random access of instructions
	funText = new List<string>(FUN_INSTRUCTIONS);
	deepText = new List<string>(DEEP_INSTRUCTIONS);
	
	// Before any press, instructionsRound is 0 and gameStarted is false, so this shows the first
	// intro page.
	GetNewText();

    }

    // Update is called once per frame
    void Update() {
	// Reads 0/15 throughout the intro pages, because round only starts counting when the game
	// starts.
	roundLabel.text = "" + round + "/" + MAX_ROUNDS;

	for (int i = 0; i < scoreLabels.Length; i++) {
	    scoreLabels[i].text = score[i].ToString();
	}
	if (gameStarted && !gameOver) {
	    // Set buttons back to default text
	    for (int i = 0; i < buttonLabels.Length; i++) {
		buttonLabels[i].text = defButtonLabelText[i];
	    }
	} else {
	    // Set buttons to continue text
	    string continueText = CONTINUE_TEXT;
	    if (gameOver) {
		continueText = RESET_TEXT;
	    } else if (instructionsRound >= PREINSTRUCTIONS.Length-1) {
		continueText = START_TEXT;
	    }
	    for (int i = 0; i < buttonLabels.Length; i++) {
		buttonLabels[i].text = continueText;
	    }
	}

    }

    // called when either button is clicked
    public void ButtonClicked(int team) {
	// Presses are ignored while the tween is enabled. This prevents double scoring or skipping
	// during the fade.
	if (!instructionsTween.enabled) {
	    
	    if (gameOver) {
		// Reloading scene 0 rebuilds this component, so the scores, round and both text pools
		// start fresh.
		Application.LoadLevel(0);
	    }
	    
	    instructionsTween.enabled = true;
	    instructionsTween.PlayForward();
	    // The press that leaves the last intro page does not score, because gameStarted only turns
	    // true in AdvanceRound after the fade.
	    if (gameStarted) {
		Score(team);
	    }
	    
	    audioSource.PlayOneShot(selectSound);
	}
    }

    // called when the instructions tween ends
    public void OnFinished() {
	instructionsTween.ResetToBeginning();
	AdvanceRound();
	GetNewText();
    }

    public void Score(int team) {
	score[team] += 1;
	particles[team].gameObject.SetActive(true);
	// Stopping before playing restarts the burst even if the previous one is still running.
	particles[team].Stop();
	particles[team].Play();
	
	audioSource.PlayOneShot(scoreSound);
    }

    /// <summary>
    /// Called only from OnFinished, once per accepted press.
    /// </summary>
    public void AdvanceRound() {
	if (!gameStarted) {
	    instructionsRound++;
	    // On the third intro press, this sets gameStarted, and the same call falls through to make
	    // round 1. So play begins at round 1, not 0.
	    if (instructionsRound == PREINSTRUCTIONS.Length) {
		gameStarted = true;
	    }
	}

	if (gameStarted) {
	    // At round 15, a press scores and then ends the game, and round stays at 15. So exactly
	    // fifteen challenges are shown.
	    if (round >= MAX_ROUNDS) {
		gameOver = true;
		
		audioSource.clip = gameOverMusic;
		audioSource.Play();
	    } else {
		round++;
	    }
	}
    }

    public void GetNewText() {
	string instructionsText;
	if (gameOver) {
	    if (score[0] == score[1]) {
		instructionsText = TIE_INSTR;
	    } else {
		// Winner is shown 1-based: if score[1] is higher, the text reads "Team 2".
		int winningTeam = score[0] > score[1] ? 0 : 1;
		instructionsText = WIN_INSTR_1 + (winningTeam+1) + WIN_INSTR_2;
	    }
	} else if (!gameStarted) {
	    instructionsText = PREINSTRUCTIONS[instructionsRound];
	} else {
	    instructionsText = GetRoundText();
	}
	instructions.text = instructionsText;
    }
    
    // gets next round text based on ratio of deep to fun instructions and number of deep and fun instructions remaining
    public string GetRoundText() {
	bool isFunInstructions;
	// Rounds 1–3 are fun. Rounds 14 and 15 (MAX_ROUNDS − 1 onward) are deep. Only rounds 4–13 are
	// random.
	if (round <= GUARANTEED_FUN_ROUNDS) {
	    isFunInstructions = true;
	} else if (round >= MAX_ROUNDS - GUARANTEED_DEEP_ROUNDS) {
	    isFunInstructions = false;
	} else {
	    // Eleven rounds lie between the guaranteed blocks. The deep chance grows linearly across
	    // them.
	    float ratio = MAX_ROUNDS - (GUARANTEED_FUN_ROUNDS + GUARANTEED_DEEP_ROUNDS); // number of rounds that the ratio occurs in
	    float ri = round - GUARANTEED_FUN_ROUNDS; // ri = round index
	    // Example: round 4 gives ri = 1, so the fraction is 1/11 ≈ 0.09 and fun is chosen about
	    // 91% of the time. Round 13 gives ri = 10, fraction ≈ 0.91, so fun is chosen about 9% of
	    // the time.
	    float fraction = (ri*DEEP_RATIO)/ratio;
	    float next = Random.value;
	    isFunInstructions = next > fraction;
	}
	
	List<string> text = isFunInstructions ? funText : deepText;
	// The integer overload excludes the upper bound, so the index always falls inside the list.
	int index = Random.Range(0, text.Count);
	string ret = text[index];
	
	// Removing the drawn entry means later rounds cannot repeat it.
	text.RemoveAt(index);

	return ret;
    }

}
