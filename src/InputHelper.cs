/*
 * Polls four gamepads each frame and turns the raw A, B, X and Y readings into edge states that
 * other scripts query statically. Update copies the current snapshot into the previous array
 * before reading new ones, so GetButtonState compares two consecutive frames for a pad. The
 * snapshot arrays are static and created in Awake, so a query before any instance has woken finds
 * them null. Two lookup tables map each InputName, by its enum position, to a display string and
 * to a pair of other names.
 */
using UnityEngine;
using XInputDotNetPure;

public class InputHelper : MonoBehaviour
{
    public enum InputName
    {
        A,
        B,
        X,
        Y
    }

    public enum InputState
    {
        PRESSED,
        HELD,
        RELEASED,
        NOT_PRESSED
    }

    /// <summary>
    /// Indexed by the InputName value in GetAdjacentsInput, as inputNames is in GetInputName, so
    /// rows must stay in A, B, X, Y order.
    /// </summary>
    static InputName[][] adjacentsInput = new InputName[][]
    {
        new InputName[] { InputName.B, InputName.X },
        new InputName[] { InputName.A, InputName.Y },
        new InputName[] { InputName.A, InputName.Y },
        new InputName[] { InputName.X, InputName.B },
    };

    private static GamePadState[] gamepadStates;
    private static GamePadState[] prevGamepadStates;

    static string[] inputNames = new string[]
    {
        "A",
        "B",
        "X",
        "Y"
    };

    private void Awake()
    {
        gamepadStates = new GamePadState[4];
        prevGamepadStates = new GamePadState[4];
    }

    private void Update()
    {
        for (int i = 0; i < 4; i++)
        {
            // Copying before reading keeps previous one frame behind; swapping the two lines would
            // make both equal, so PRESSED and RELEASED would never be reported.
            prevGamepadStates[i] = gamepadStates[i];
            gamepadStates[i] = GamePad.GetState((PlayerIndex)i);
        }
    }

    public static InputState GetButtonState(int index, InputName code)
    {
        GamePadState gamepadState = gamepadStates[index];

        // A disconnected pad reads as NOT_PRESSED whatever its stored buttons.
        if (gamepadState.IsConnected)
        {
            ButtonState state = GetStateForButton(ref gamepadState, code);
            ButtonState prevState = GetStateForButton(ref prevGamepadStates[index], code);

            return ConvertButtonState(prevState, state);
        }
        return InputState.NOT_PRESSED;
    }

    static ButtonState GetStateForButton(ref GamePadState state, InputName code)
    {
        switch (code)
        {
            case InputName.A:
                return state.Buttons.A;
            case InputName.B:
                return state.Buttons.B;
            case InputName.X:
                return state.Buttons.X;
            case InputName.Y:
                return state.Buttons.Y;
        }

        // Reached only for a value outside the four enum members, such as an integer above 3 cast
        // to InputName.
        throw new System.Exception("Invalid input");
    }

    /// <summary>
    /// Example: Released last frame and Pressed now gives PRESSED; the four checks cover every
    /// pairing of the two ButtonState values.
    /// </summary>
    static InputState ConvertButtonState(ButtonState prevState, ButtonState state)
    {
        if (prevState == ButtonState.Pressed && state == ButtonState.Pressed)
        {
            return InputState.HELD;
        }

        if (prevState == ButtonState.Released && state == ButtonState.Pressed)
        {
            return InputState.PRESSED;
        }

        if (prevState == ButtonState.Released && state == ButtonState.Released)
        {
            return InputState.NOT_PRESSED;
        }

        if (prevState == ButtonState.Pressed && state == ButtonState.Released)
        {
            return InputState.RELEASED;
        }

        return InputState.NOT_PRESSED;
    }


    public static InputName[] GetAdjacentsInput(InputName input)
    {
        return adjacentsInput[(int)input];
    }

    public static string GetInputName(InputName input)
    {
        return inputNames[(int)input];
    }
}
