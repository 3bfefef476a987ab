// Namespaces that files import (EventWindow: ObveZa.MonoBehaviour.UI and .UI.Base; SaveData:
// ObveZa.Network; StageModeManager: ObveZa.Android.Database) but use nothing from.
namespace ObveZa.MonoBehaviour.UI.Base {
}

namespace ObveZa.Network {
}

namespace ObveZa.Android.Database {
}
