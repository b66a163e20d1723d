global using Britetia.Configuration;
global using Britetia.Core;
global using Britetia.Core.Game;
global using Britetia.Extension;
global using Britetia.Messages;
global using Britetia.Services.Abstractions;
