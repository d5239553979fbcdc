using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace EasterBunneh
{
    /// <summary>
    /// Polls the pad every frame. X starts a save, and a load starts on its own once the controller
    /// is set. Both wait on the Guide storage device selector by polling IAsyncResult.IsCompleted,
    /// then do their file work on the game thread.
    /// </summary>
    public class SaveGame : GameComponent
    {

        Game1 gm = null;
        IAsyncResult saveResult;
        IAsyncResult loadResult;

        bool GameSaveRequested;
        bool GameLoadRequested;
        bool initiateLoad = false;
        bool firstinitiateLoad = false;

        public bool FirstControllerLoaded { get { return firstcontrollerloaded; } set { firstcontrollerloaded = value; } }
        bool firstcontrollerloaded;

        bool waitaframe = false;
        bool showmsg = false;
        /// <summary>
        /// Setting this to false lets the automatic load run again on a later frame.
        /// </summary>
        public bool InitiateLoad { get { return initiateLoad; } set { initiateLoad = value;  } }

        /// <summary>
        /// Constructs this thing
        /// </summary>
        /// <param name="game">The main game in which you save the next 90 seconds of your life</param>
        public SaveGame(Game1 game)
            : base(game)
        {
            // Constructor
            gm = game;
        }

        GamePadState currentState;

        public override void Update(GameTime gameTime)
        {

            // Kept from the last frame so a held X fires only on the press. The first frame
            // compares against a default state, in which every button reads released.
            GamePadState oldState = currentState;
            
            // Every frame get the current staet of the gamepad on my controllerIndex
            currentState = GamePad.GetState(gm.controllerIndex);

            // Save Requested with X button
            if (currentState.Buttons.X == ButtonState.Pressed)
            {
                // and if not released yet
                if (oldState.Buttons.X == ButtonState.Released)
                {
                    // Saving is refused in trial mode and while any of these flags is set.
                    if (!Guide.IsTrialMode && !gm.hammer_eggsmashed && !gm.chainsaw_eggsmashed && !gm.laser_eggsmashed && !gm.flame_eggsmashed && !gm.hammer_active && !gm.chainsaw_active && !gm.laser_active && !gm.flame_active)
                    {                                                
                        if (!Guide.IsVisible && !GameSaveRequested)
                        {
                            // set the state of saving to true.
                            GameSaveRequested = true;
                            // and show the message that tells you to wait since it takes some time to save
                            gm.ShowMessage("Saving Eggs... Please Wait...", 4);
                            // and begin showing the storage device in the onscreen XBOX top menu
                            saveResult = Guide.BeginShowStorageDeviceSelector(gm.controllerIndex, null, null);
                        }
                    }
                }
            }

            // once my saving state is requested and its completed (meaning you actually chose where to save it)
            if (GameSaveRequested && saveResult.IsCompleted)
            {
                // get all of this junk and save it over an existing folder called "EasterBunneh" or make
                // a new one in the storage device.
                StorageDevice device = Guide.EndShowStorageDeviceSelector(saveResult);

                // If there's a storage device attatched to your XBOX (most likely your memory card plugged in)
                if (device != null && device.IsConnected)
                {
                    // A cancelled selector gives no device. The request still ends below, so X
                    // must be pressed again.
                    DoSaveGame(device);
                }
                
                // Save is done so this is now false.
                GameSaveRequested = false;
            }

            // during the update for everything else that's happening, wait about a frame after initialization.
            // this overrides a timer problem with the menu to disappear and it being used to "continue".
            if (!waitaframe) { waitaframe = true; }
            // and if a load hasn't been initiated yet, I'm not showing the onscreen menu, no load is pending and my controller is set
            else if (!initiateLoad && !Guide.IsVisible && !GameLoadRequested && gm.ControllerIsSet && !Guide.IsTrialMode)
            {
                // Then do the thing where I set the flag to true (mostly because it's expensive to open storage device selector unless you
                // do actually do what I'm doing and that's having it NOT issue on every frame)
                GameLoadRequested = true;
                // Show the onscreen storage device selector and all that
                loadResult = Guide.BeginShowStorageDeviceSelector(gm.controllerIndex, null, null);
                // Stays true so the automatic load is requested only once. Nothing in this class
                // clears it except the InitiateLoad setter.
                initiateLoad = true;
                firstcontrollerloaded = false;
                // show the message why you have to wait for loading the game
                gm.ShowMessage("Loading Eggs... Please Wait...", 4);
            }
            
            // once you've start the load state and you've started to select a storage device,
            // this is exactly the same as the SAVING section but we just Load things in instead of out
            if (GameLoadRequested && loadResult.IsCompleted)
            {
                StorageDevice device = Guide.EndShowStorageDeviceSelector(loadResult);
                if (device != null && device.IsConnected)
                {
                    DoLoadGame(device);
                }
                // Cleared even when no device was chosen. Because initiateLoad stays true, there
                // is no retry unless InitiateLoad is cleared.
                GameLoadRequested = false;
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// The eggs are serialized in memory first, so the earlier save is replaced only once that
        /// has worked. If anything throws, the problem is shown instead of Done!.
        /// </summary>
        private void DoSaveGame(StorageDevice device)
        {
            try
            {
                // Get the storage container
                StorageContainer container = device.OpenContainer("EasterBunneh");

                // Save the eggs in the folder
                string filePath = Path.Combine(container.Path, "savegame.xml");
                MemoryStream memoryStream = new MemoryStream();

                try
                {
                    // XmlSerializer writes only public read/write members, so new SavableEgg data
                    // needs a public getter and setter to be saved.
                    XmlSerializer xml = new XmlSerializer(typeof(List<SavableEgg>));
                    xml.Serialize(memoryStream, gm.EggList); // and there it is!
                    File.WriteAllBytes(filePath, memoryStream.ToArray());
                }
                finally { container.Dispose(); }

                gm.SetMessage("Done!");
            }
            catch (System.Exception)
            {
                gm.SetMessage("There was a problem saving, are you signed in?");
                System.GC.Collect();
            }
        }

        /// <summary>
        /// If the file is missing, this returns with no message and GameIsLoaded unchanged. A file
        /// that fails to deserialize leaves an empty egg list.
        /// </summary>
        private void DoLoadGame(StorageDevice device)
        {
            StorageContainer container = null;
            try
            {
                // Open Container
                container = device.OpenContainer("EasterBunneh");

                string filePath = Path.Combine(container.Path, "savegame.xml");

                // Does the file exist?
                if (!File.Exists(filePath))
                {
                    // Nope. So leave
                    container.Dispose();
                    return;
                }
                FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read);
                XmlSerializer xml = new XmlSerializer(typeof(List<SavableEgg>));
                try
                {
                    // yep load in the savable egg
                    List<SavableEgg> newSavableEggs = (List<SavableEgg>)xml.Deserialize(fileStream);
                    // Replaces the whole list. Loaded eggs are not merged with the current ones.
                    gm.EggList = newSavableEggs;

                }
                catch (System.Exception) { 
                    // if there was a problem, start over with an empty list
                    gm.EggList = new List<SavableEgg>();
                }

                fileStream.Close();
                
                container.Dispose();
                // Set even when deserialization failed and the list was emptied.
                gm.GameIsLoaded = true;
                // and all is well.
                gm.SetMessage("Done!");
            }
            catch (System.Exception)
            {
                if (container != null) { container.Dispose(); }
                gm.GameIsLoaded = false;
                gm.SetMessage("There was a problem loading, are you signed in?");
                System.GC.Collect();
            }
        }
    }
}
