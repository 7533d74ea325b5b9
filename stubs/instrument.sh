#!/usr/bin/env bash
# Instrument stand-in (a device, not the real anemometer, gyro or GPS): listens on
# 127.0.0.1:PORT and sends each given NMEA sentence, CR LF ended, once a second to every client.
# Usage: stubs/instrument.sh PORT 'SENTENCE' ['SENTENCE' ...]
# The sentences reach the senders through the environment: socat reads commas in its command
# line as option separators.
set -eu
if [ "${1:-}" = "--send" ]; then
  while true; do
    while IFS= read -r sentence; do
      printf '%s\r\n' "$sentence" || exit 0
    done <<< "$INSTRUMENT_SENTENCES"
    sleep 1
  done
fi
port=$1
shift
export INSTRUMENT_SENTENCES
INSTRUMENT_SENTENCES=$(printf '%s\n' "$@")
exec socat TCP-LISTEN:"$port",bind=127.0.0.1,reuseaddr,fork EXEC:"bash $(realpath "$0") --send"
