/// <summary>
/// Static shortcuts to the app-level and episode-level controller parts. The first four go through
/// AppController.instance, which finds the object named _AppController when its cached reference is
/// null. The rest go through EpisodeController.instance. Nothing is cached here, so every access
/// repeats the lookup.
/// </summary>
public static class Game {

	public static AppControllerContext context {
		get {
			return AppController.instance.context;
		}
	}

	public static AppControllerScenes scenes {
		get {
			return AppController.instance.scenes;
		}
	}

	public static AppControllerInput input {
		get {
			return AppController.instance.input;
		}
	}

	public static AppControllerSounds sounds {
		get {
			return AppController.instance.sounds;
		}
	}


	public static EpisodeControllerCameras cameras {
		get {
			return EpisodeController.instance.cameras;
		}
	}

	public static EpisodeControllerCharacters characters {
		get {
			return EpisodeController.instance.characters;
		}
	}

	public static EpisodeControllerDecals decals {
		get {
			return EpisodeController.instance.decals;
		}
	}

	public static EpisodeControllerEvents events {
		get {
			return EpisodeController.instance.events;
		}
	}

	public static EpisodeControllerInteractables interactables {
		get {
			return EpisodeController.instance.interactables;
		}
	}

	public static EpisodeControllerObjectives objectives {
		get {
			return EpisodeController.instance.objectives;
		}
	}

	public static EpisodeControllerSave save {
		get {
			return EpisodeController.instance.save;
		}
	}

	public static EpisodeControllerStatistics statistics {
		get {
			return EpisodeController.instance.statistics;
		}
	}

}
